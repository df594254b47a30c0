using System;

namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>
    /// The style bits of a font in the paint commands; they combine (bold and underline is 6),
    /// and FS_NORMAL sets none.
    /// </summary>
    [Flags]
    public enum FontStyleFlags : uint
    {
        FS_NORMAL = 0,
        FS_ITALIC = 1,
        FS_BOLD = 2,
        FS_UNDERLINE = 4,
        FS_STRIKEOUT = 8
    }
}
