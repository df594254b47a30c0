using System.Drawing;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	/// <summary>
	/// The trace element's call. Only what its adapters use is here: the font flags the runtime
	/// gets for a font style, the IEC form of a text, and the colors and fonts of the style the
	/// visualisation runs with, looked up by the entry names the element's settings hold.
	/// </summary>
	internal class TraceComplexElementCall2
	{
		private readonly IVisualizationStyle _style;

		/// <param name="style">The style the visualisation runs with; null when it has none.</param>
		internal TraceComplexElementCall2(IVisualizationStyle style)
		{
			_style = style;
		}

		internal static long GetFontFlags(FontStyle style) => (long)VisualElem.FontFlagUtilities.FontStyleFlagsFromFontStyle(style);

		internal static string ToIecString(string stString) => StringMeasurer.ToIecString(stString);

		/// <summary>
		/// The value of the style's color entry, or null when there is no style or it holds no color
		/// of that name; the caller then takes the color stored with the setting.
		/// </summary>
		internal int? RetrieveStyleColorValue(VisualElem.INamedStyleColor namedStyleColor, ConvertedIECCode.IGlobalContext globalContext)
		{
			IVisualizationStyleEntry entry = _style?.GetEntry(namedStyleColor.CanonicalName);
			if (entry != null && entry.Type == VisualizationStyleEntryType.Int)
			{
				return (int)entry.Value;
			}
			return null;
		}

		/// <summary>
		/// The style's font entry as the runtime reads it, or null when there is no style or it
		/// holds no font of that name; the caller then takes the font stored with the setting.
		/// </summary>
		internal VisuInterfaceExtensions.Trace.IFontDesc RetrieveStyleFont(VisualElem.INamedFontDescription namedFont, ConvertedIECCode.IGlobalContext globalContext)
		{
			IVisualizationStyleEntry entry = _style?.GetEntry(namedFont.Identifier);
			if (entry != null && entry.Type == VisualizationStyleEntryType.Font)
			{
				return new FontDescBasedOnStyleFont((IVisualizationStyleFont)entry.Value);
			}
			return null;
		}

		/// <summary>A font entry of the style as the runtime reads it.</summary>
		private sealed class FontDescBasedOnStyleFont : VisuInterfaceExtensions.Trace.IFontDesc
		{
			private readonly IVisualizationStyleFont _font;

			internal FontDescBasedOnStyleFont(IVisualizationStyleFont font)
			{
				_font = font;
			}

			public string GetName(ConvertedIECCode.IGlobalContext globalContext) => _font.Name;

			public sbyte GetSize(ConvertedIECCode.IGlobalContext globalContext) => System.Convert.ToSByte(_font.Size);

			public long GetFlags(ConvertedIECCode.IGlobalContext globalContext) => GetFontFlags(_font.Style);
		}
	}
}
