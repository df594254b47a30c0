using System.Drawing;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// A font of the visualisation's style as an element stores it: the entry's name, the font it stood for, and the
    /// element's color for it (a Color, or an INamedStyleColor).
    /// </summary>
    public class NamedStyleFont : INamedStyleFont
    {
        public NamedStyleFont(INamedFontDescription namedFont, object color)
        {
            Identifier = namedFont.Identifier;
            Name = namedFont.Name;
            Size = namedFont.Size;
            Style = namedFont.Style;
            Color = color;
        }

        /// <summary>The font of a font entry of the style.</summary>
        public NamedStyleFont(IVisualizationStyleEntry fontEntry, object color)
        {
            IVisualizationStyleFont font = (IVisualizationStyleFont)fontEntry.Value;
            Identifier = fontEntry.Name;
            Name = font.Name;
            Size = font.Size;
            Style = font.Style;
            Color = color;
        }

        public string Identifier { get; }

        public string Name { get; }

        public int Size { get; }

        public FontStyle Style { get; }

        public object Color { get; }

        public object FontColor
        {
            get { return Color; }
        }
    }
}
