// The namespace that StaticElementOptimizer imports and calls nothing of (the painter it asks for by its TypeGuid is
// the host element library's); the marker makes it exist.
namespace PELTELOR.ElreVia.VisualObject.ElementPainting
{
    internal static class NamespaceMarker
    {
    }
}
