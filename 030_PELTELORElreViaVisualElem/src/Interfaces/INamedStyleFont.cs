namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A font of the visualisation's style with the color an element draws it in.</summary>
    public interface INamedStyleFont : INamedFontDescription
    {
    }
}
