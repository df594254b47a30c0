// The namespace that ElementInfoHelper imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.ST
{
    internal static class NamespaceMarker
    {
    }
}
