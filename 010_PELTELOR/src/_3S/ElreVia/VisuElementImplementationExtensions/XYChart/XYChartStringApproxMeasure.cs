/*
 * Adapts StringMeasurer's out parameters to the ShortWrapper objects of
 * IXYChartStringApproxMeasure. It measures the string, copies the length, height and line count
 * into the wrappers, and returns the measurer's char array.
 */
using PELTELOR.ElreVia.ConvertedIECCode;
using PELTELOR.ElreVia.VisuInterfaceExtensions.XYChart;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.XYChart
{

	public class XYChartStringApproxMeasure : IXYChartStringApproxMeasure
	{
		private StringMeasurer _stringMeasurer = new StringMeasurer();

		public char[] XYChartMeasureStringApproximately(
			short[] pabyCharWidths,
			char[] pbyString,
			bool xWstring,
			short iBufferSize,
			string sFontName,
			short iFontHeight,
			long dwFontFlags,
			short iMaxLength,
			ShortWrapper iLength,
			ShortWrapper iHeight,
			ShortWrapper iCountLines,
			IGlobalContext globalContext)
		{
			short length = 0;
			short height = 0;
			short countLines = 0;

			char[] result = _stringMeasurer.MeasureStringApprox(pabyCharWidths, pbyString, xWstring, iBufferSize, sFontName,
																 iFontHeight, dwFontFlags, iMaxLength,
																 out length, out height, out countLines, globalContext);
 
			// The wrappers are written only after the measurer returns. If it throws, they keep
			// their previous values.
			iLength.value = length;
			iHeight.value = height;
			iCountLines.value = countLines;

			return result;
		}
	}
}
