// Stand-in for the host platform: a gradient as the property view edits it: two colors, an angle, a centre, the kind
// of gradient, whether both colors are used, and a brightness with its color.
using System.Drawing;

namespace PELTELOR.ElreVia.PropertyView
{
    public class GradientView
    {
        public GradientView(ColorOrNamedColor color1, ColorOrNamedColor color2, int nAngle, Point center, GradientLookType gradientType, int nUseTwoColors, int nBrightness, ColorOrNamedColor colorBrightness, object[][] namedColors)
        {
            Color_1 = color1;
            Color_2 = color2;
            Angle = nAngle;
            Center = center;
            GradientType = gradientType;
            UseTwoColors = nUseTwoColors;
            Brightness = nBrightness;
            Color_Brightness = colorBrightness;
            NamedColors = namedColors;
        }

        public ColorOrNamedColor Color_1 { get; set; }

        public ColorOrNamedColor Color_2 { get; set; }

        public int Angle { get; set; }

        public Point Center { get; set; }

        public GradientLookType GradientType { get; set; }

        public int UseTwoColors { get; set; }

        public int Brightness { get; set; }

        public ColorOrNamedColor Color_Brightness { get; set; }

        /// <summary>The style's named colors the gradient's colors may be chosen from.</summary>
        public object[][] NamedColors { get; }
    }

    /// <summary>The kind of a gradient (its number as stored).</summary>
    public enum GradientLookType
    {
    }
}
