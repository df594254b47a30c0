// The namespace that VisualElemAdditionalCheck imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualObject.Settings
{
    internal static class NamespaceMarker
    {
    }
}
