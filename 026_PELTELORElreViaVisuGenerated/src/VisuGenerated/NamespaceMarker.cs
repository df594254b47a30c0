// The namespace that VisualManagerObject's code generation helpers imports and calls nothing of yet; the marker makes it exist.
namespace VisuGenerated
{
    internal static class NamespaceMarker
    {
    }
}
