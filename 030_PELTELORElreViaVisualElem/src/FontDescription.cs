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

        public string Name { get; private set; }

        public float Size { get; private set; }

        public FontStyle Style { get; private set; }

        public object Color { get; private set; }

        /// <summary>The paint commands' flags drawn with the font beside its style.</summary>
        public FontStyleFlags AdditionalFlags { get; private set; }
    }
}
