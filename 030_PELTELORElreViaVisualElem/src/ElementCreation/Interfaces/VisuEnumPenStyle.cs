namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The line style of an element's frame.</summary>
    public enum VisuEnumPenStyle
    {

    }
}
