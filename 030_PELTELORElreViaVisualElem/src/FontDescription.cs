using System;
using System.Drawing;
using PELTELOR.ElreVia.VisualPaintCommands;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A font of an element as its configuration holds it: name, size, style and color.</summary>
    internal class FontDescription : IFontDescription
    {
        public FontDescription(string stName, int nSize, FontStyle style, Color color, FontStyleFlags additionalFlags)
        {
            Name = stName;
            Size = nSize;
            Style = style;
            Color = color;
            AdditionalFlags = additionalFlags;
        }

        /// <summary>A copy of the template font with another color (a Color, or an INamedStyleColor of the style).</summary>
        public FontDescription(IFontDescription template, object color)
        {
            Name = template.Name;
            Size = template.Size;
            Style = template.Style;
            Color = color;
            FontDescription templateDescription = template as FontDescription;
            AdditionalFlags = templateDescription != null ? templateDescription.AdditionalFlags : FontStyleFlags.FS_NORMAL;
        }

        /// <summary>The font of the system's dialogs in black, for a property that holds no font yet.</summary>
        public static FontDescription DefaultFont
        {
            get { return new FontDescription(SystemFonts.DefaultFont.Name, (int)Math.Round(SystemFonts.DefaultFont.Size), SystemFonts.DefaultFont.Style, System.Drawing.Color.Black, FontStyleFlags.FS_NORMAL); }
        }

        public string Name { get; private set; }

        public int Size { get; private set; }

        public FontStyle Style { get; private set; }

        public object Color { get; private set; }

        /// <summary>The paint commands' flags drawn with the font beside its style.</summary>
        public FontStyleFlags AdditionalFlags { get; private set; }
    }
}
