// The namespace that VisualObjectEventWatcher imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualElem.Resolver
{
    internal static class NamespaceMarker
    {
    }
}
