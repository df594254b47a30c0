// Stand-in for the host platform: a font with its color as the property view edits it; the font's name as stored
// may differ from the name of the font drawn on this machine.
using System.Drawing;

namespace PELTELOR.ElreVia.PropertyView
{
    public class ColorFontView
    {
        public ColorFontView(Color color, Font font)
        {
            Color = color;
            Font = font;
            FontName = WindowsFontName = font.Name;
        }

        public Color Color { get; set; }

        public Font Font { get; set; }

        public string FontName { get; set; }

        public string WindowsFontName { get; set; }
    }
}
