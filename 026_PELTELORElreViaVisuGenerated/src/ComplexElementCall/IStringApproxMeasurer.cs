using PELTELOR.ElreVia.ConvertedIECCode;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// Measures an IEC string for the visualisation's layout: its width, height and line count,
	/// with line breaks inserted where it is wider than the maximum.
	/// </summary>
	public interface IStringApproxMeasurer
	{
		char[] MeasureStringApprox(short[] pabyCharWidths, char[] pbyString, bool xWstring, short iBufferSize, string sFontName, short iFontHeight, long dwFontFlags, short iMaxLength, out short sLength, out short sHeight, out short sCountLines, IGlobalContext globalContext);

		void MeasureRepresentativeCharacters(short[] pabyCharWidths, IVisuStructClientData pCurrentClientData, IGlobalContext globalContext);
	}

	/// <summary>The string measuring as the generated IEC code calls it, with its results in wrappers.</summary>
	public interface IStringApproxMeasurer2
	{
		void MeasureRepresentativeCharacters2(short[] pabyCharWidths, IVisuStructClientData pCurrentClientData, bool xWstring, IGlobalContext globalContext);

		bool FinishMeasureRepresentativeCharacters(short[] pabyCharWidths, IVisuStructEvent pEvent, IGlobalContext globalContext);

		char[] MeasureStringApproximately(short[] pabyCharWidths, char[] pbyString, short iBufferSize, string sFontName, short iFontHeight, long dwFontFlags, short iMaxLength, ShortWrapper iLength, ShortWrapper iCountLines, IGlobalContext globalContext);

		char[] MeasureStringApproximately2(short[] pabyCharWidths, char[] pbyString, bool xWstring, short iBufferSize, string sFontName, short iFontHeight, long dwFontFlags, short iMaxLength, ShortWrapper iLength, ShortWrapper iCountLines, IGlobalContext globalContext);
	}

	/// <summary>The client data of a visualisation client (the IEC structure VisuStructClientData).</summary>
	public interface IVisuStructClientData
	{
	}

	/// <summary>An input event of a visualisation client (the IEC structure VisuStructEvent).</summary>
	public interface IVisuStructEvent
	{
	}
}
