// The namespace that StaticElementOptimizer imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualObject.ElementPainting
{
    internal static class NamespaceMarker
    {
    }
}
