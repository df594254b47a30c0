// The namespace that CodeGenerationVisu imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisuElemRepository.HWvisu.Gauges.Level
{
    internal static class NamespaceMarker
    {
    }
}
