namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The further ways an element may scale its content.</summary>
    public enum VisuEnumIsotropicTypeExtended
    {

    }
}
