namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The resolution an element shows times in.</summary>
    public enum VisuEnumResolution
    {
        Microseconds
    }
}
