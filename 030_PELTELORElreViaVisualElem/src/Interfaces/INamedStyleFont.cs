namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A font of the visualisation's style with its color, an entry known there by its name.</summary>
    public interface INamedStyleFont : INamedFontDescription
    {
        /// <summary>The font's color: a System.Drawing.Color, a 0xAARRGGBB value or an INamedStyleColor.</summary>
        object FontColor { get; }
    }
}
