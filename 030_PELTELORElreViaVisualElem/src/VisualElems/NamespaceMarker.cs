// The namespace that VisualManagerObject imports and calls nothing of yet; the marker makes it exist.
namespace VisualElems
{
    internal static class NamespaceMarker
    {
    }
}
