// The namespace that the visualisation's code generation imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisuElemRepository.HWvisu
{
    internal static class NamespaceMarker
    {
    }
}
