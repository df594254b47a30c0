using System;
using System.Collections;
using System.Drawing;
using PELTELOR.ElreVia.VisualPaintCommands;

namespace PELTELOR.ElreVia.VisualElem
{
    internal static class FontArrayListHelper
    {
        private static Color RetrieveExplicitFontColor(IFontDescription font)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            // A concrete Color is used as is; otherwise the value must be a named style color, and
            // its underlying original color is used.
            if (font.Color is Color)
            {
                return (Color)font.Color;
            }
            // this code path is (presently) only reachable when using the FontProperty form of this internal class
            // the style-color in this variant is always being retrieved using GetUnquantifiedFontDescription 
            // which leads to a default/style qualifier that falls back to the old XML-styled color value
            System.Diagnostics.Debug.Assert(font.Color is INamedStyleColor, "font.Color is INamedStyleColor");
            INamedStyleColor namedStyleColor = font.Color as INamedStyleColor;
            System.Diagnostics.Debug.Assert(namedStyleColor != null, "color != null");
            return namedStyleColor.OriginalColor;
        }

        internal static ArrayList CreateArrayListFont(IFontDescription fontDesc)
        {
            if (fontDesc == null)
            {
                throw new ArgumentNullException("fontDesc");
            }
            // Layout: name, size as float, style flags as uint, a zero byte, then the ARGB color
            // as uint. Readers index these positions directly.
            ArrayList value = new ArrayList(5)
      {
        fontDesc.Name,
        (float)fontDesc.Size,
        (uint)FontFlagUtilities.FontStyleFlagsFromFontStyle(fontDesc.Style),
        (byte)0
      };
            // The signed ARGB value is reinterpreted as uint, so opaque colors (alpha 255) land
            // above int.MaxValue.
            uint colorAsUInt = (uint)RetrieveExplicitFontColor(fontDesc).ToArgb();
            value.Add(colorAsUInt);

            return value;
        }

        internal static IFontDescription CreateFontDescription(ArrayList al)
        {
            if (!IsArrayListFontConfiguration(al))
            {
                throw new ArgumentException("No valid font description", "al");
            }
            int emSize;
            // A float size is rounded to the nearest whole size, for example 8.5 becomes 8 because
            // Math.Round rounds to even. Any other numeric type is taken as an integer.
            if (al[1] is float)
            {
                // old style -> rounding value read from compiled code
                emSize = (int)Math.Round((float)al[1]);
            }
            else
            {
                // new -> value no longer known at compile-time => must be an integer...
                TypeSafeInteger f = new TypeSafeInteger(al[1]);
                emSize = f.AsInt;
            }
            TypeSafeInteger styleFlags = new TypeSafeInteger(al[2]);
            // The color sits at index 4; a three- or four-item list carries no color and uses black.
            Color fontColor = al.Count > 4 ? Color.FromArgb(new TypeSafeInteger(al[4]).AsInt) : Color.Black;
            return new FontDescription((string)al[0], emSize, FontFlagUtilities.FontStyleFromFontStyleFlags(styleFlags.AsUInt), fontColor, FontStyleFlags.FS_NORMAL);
        }

        internal static bool IsArrayListFontConfiguration(ArrayList al)
        {
            if (al == null)
            {
                return false;
            }
            // Requires at least name, size and style; a non-empty name and a non-zero or float
            // size mark a font configuration.
            if (al.Count < 3)
            {
                return false;
            }
            string len = al[0] as string;
            if (string.IsNullOrEmpty(len))
            {
                return false;
            }
            if (!TypeSafeInteger.IsNumeric(al[1]))
            {
                // A float size passes even when it is zero, while an integer size of zero is
                // rejected.
                return al[1] is float;
            }
            TypeSafeInteger tsi = new TypeSafeInteger(al[1]);
            return tsi.AsInt != 0;
        }
    }
}
