// Stand-in for the host platform: the XY chart's IEC structures of an axis, a level line and a font; no member of them is called yet.
namespace PELTELOR.ElreVia.VisuInterfaceExtensions.XYChart
{
    public interface IXYChartVisuStructAxis
    {
    }

    public interface IXYChartVisuStructLevelLine
    {
    }

    public interface IXYChartFont
    {
    }
}
