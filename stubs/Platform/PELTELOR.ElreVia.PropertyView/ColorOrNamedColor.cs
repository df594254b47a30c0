// Stand-in for the host platform: a color of the property view, either a plain color or a named color of the style
// (its tokens: color, canonical name, localized name).
using System.Drawing;

namespace PELTELOR.ElreVia.PropertyView
{
    public class ColorOrNamedColor
    {
        public ColorOrNamedColor(Color color)
        {
            Color = color;
        }

        public Color? Color { get; set; }

        public object[] NamedColor { get; set; }
    }
}
