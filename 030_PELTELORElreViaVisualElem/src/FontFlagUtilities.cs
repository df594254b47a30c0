/*
 * Translates in both directions between the FontStyleFlags bit set and System.Drawing.FontStyle,
 * testing bold, italic, underline and strikeout one bit at a time.
 */
using System.Drawing;
using PELTELOR.ElreVia.VisualPaintCommands;

namespace PELTELOR.ElreVia.VisualElem
{
    internal static class FontFlagUtilities
    {
        /// <summary>
        /// Converts a combination of FontStyleFlags into a FontStyle
        /// </summary>
        internal static FontStyle FontStyleFromFontStyleFlags(uint uiFontStyleFlags)
        {
            // Starts from Regular, which has no bits set, and ORs in each style whose flag is
            // present. Any other bits in uiFontStyleFlags are ignored. For example,
            // FS_BOLD|FS_ITALIC gives Bold|Italic.
            FontStyle fntStyle = FontStyle.Regular;
            if ((uiFontStyleFlags & (uint)FontStyleFlags.FS_BOLD) != 0)
            {
                fntStyle = fntStyle | FontStyle.Bold;
            }
            if ((uiFontStyleFlags & (uint)FontStyleFlags.FS_ITALIC) != 0)
            {
                fntStyle = fntStyle | FontStyle.Italic;
            }
            if ((uiFontStyleFlags & (uint)FontStyleFlags.FS_UNDERLINE) != 0)
            {
                fntStyle = fntStyle | FontStyle.Underline;
            }
            if ((uiFontStyleFlags & (uint)FontStyleFlags.FS_STRIKEOUT) != 0)
            {
                fntStyle = fntStyle | FontStyle.Strikeout;
            }
            return fntStyle;
        }

        /// <summary>
        /// Converts a FontStyle into a combination of FontStyleFlags
        /// </summary>
        internal static FontStyleFlags FontStyleFlagsFromFontStyle(FontStyle style)
        {
            // Starts from FS_NORMAL and ORs in the flag for each style present. A FontStyle made
            // only of these four styles comes back unchanged after passing through both methods.
            FontStyleFlags flags = FontStyleFlags.FS_NORMAL;
            if ((style & FontStyle.Bold) != 0)
            {
                flags = flags | FontStyleFlags.FS_BOLD;
            }
            if ((style & FontStyle.Italic) != 0)
            {
                flags = flags | FontStyleFlags.FS_ITALIC;
            }
            if ((style & FontStyle.Strikeout) != 0)
            {
                flags = flags | FontStyleFlags.FS_STRIKEOUT;
            }
            if ((style & FontStyle.Underline) != 0)
            {
                flags = flags | FontStyleFlags.FS_UNDERLINE;
            }
            return flags;
        }
    }
}
