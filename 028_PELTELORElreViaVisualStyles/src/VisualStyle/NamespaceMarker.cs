// The namespace that VisualManagerObject and VisualEditor import and calls nothing of yet; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualStyle
{
    internal static class NamespaceMarker
    {
    }
}
