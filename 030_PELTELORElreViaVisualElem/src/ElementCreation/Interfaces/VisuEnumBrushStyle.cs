namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>How an element is filled.</summary>
    public enum VisuEnumBrushStyle
    {

    }
}
