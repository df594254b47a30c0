// The XY chart's view listeners import this namespace of the chart's helpers; nothing of it is used yet, and the
// marker makes it exist.
namespace PELTELOR.ElreVia.VisualElem.XYChart.Utils
{
    internal static class NamespaceMarker
    {
    }
}
