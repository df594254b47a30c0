namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The horizontal alignment of an element's text.</summary>
    public enum VisuEnumHorizontalAlignment
    {

    }
}
