// Stand-in for the host platform: a font with its colour, and the renderer that shows it.
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class ColorFont
    {
        public ColorFont(Color color, Font font)
        {
            Color = color;
            Font = font;
        }

        public Color Color { get; }

        public Font Font { get; }

        public override string ToString() => Font == null ? string.Empty : $"{Font.Name}, {Font.SizeInPoints}pt, {Font.Style}";
    }

    public class ColoredFontViewRenderer : LabelTreeTableViewRenderer
    {
        public ColoredFontViewRenderer()
            : base(false)
        {
        }
    }
}
