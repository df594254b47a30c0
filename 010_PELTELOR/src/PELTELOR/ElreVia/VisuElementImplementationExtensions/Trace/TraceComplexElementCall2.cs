using System.Drawing;
using PELTELOR.ElreVia.VisualPaintCommands;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	/// <summary>
	/// The trace element's call. Only what its adapters use is here: the font flags the runtime
	/// gets for a font style.
	/// </summary>
	internal class TraceComplexElementCall2
	{
		internal static long GetFontFlags(FontStyle style)
		{
			FontStyleFlags flags = FontStyleFlags.FS_NORMAL;
			if ((style & FontStyle.Bold) != 0)
				flags |= FontStyleFlags.FS_BOLD;
			if ((style & FontStyle.Italic) != 0)
				flags |= FontStyleFlags.FS_ITALIC;
			if ((style & FontStyle.Underline) != 0)
				flags |= FontStyleFlags.FS_UNDERLINE;
			if ((style & FontStyle.Strikeout) != 0)
				flags |= FontStyleFlags.FS_STRIKEOUT;
			return (long)flags;
		}
	}
}
