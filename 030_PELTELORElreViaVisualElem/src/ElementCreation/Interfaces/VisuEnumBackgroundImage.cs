namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The images an element may take as its background, by name.</summary>
    public enum VisuEnumBackgroundImage
    {

    }
}
