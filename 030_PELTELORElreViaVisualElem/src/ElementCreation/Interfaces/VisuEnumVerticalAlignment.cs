namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The vertical alignment of an element's text.</summary>
    public enum VisuEnumVerticalAlignment
    {

    }
}
