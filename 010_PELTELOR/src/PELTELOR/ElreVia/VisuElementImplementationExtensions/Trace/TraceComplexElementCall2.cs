using System.Drawing;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	/// <summary>
	/// The trace element's call. Only what its adapters use is here: the font flags the runtime
	/// gets for a font style.
	/// </summary>
	internal class TraceComplexElementCall2
	{
		internal static long GetFontFlags(FontStyle style) => (long)VisualElem.FontFlagUtilities.FontStyleFlagsFromFontStyle(style);
	}
}
