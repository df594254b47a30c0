// Stand-in for the host platform: the XY chart's string measuring call of the visualisation runtime.
using PELTELOR.ElreVia.ConvertedIECCode;

namespace PELTELOR.ElreVia.VisuInterfaceExtensions.XYChart
{
    public interface IXYChartStringApproxMeasure
    {
        char[] XYChartMeasureStringApproximately(short[] pabyCharWidths, char[] pbyString, bool xWstring, short iBufferSize, string sFontName,
            short iFontHeight, long dwFontFlags, short iMaxLength, ShortWrapper iLength, ShortWrapper iHeight, ShortWrapper iCountLines, IGlobalContext globalContext);
    }
}
