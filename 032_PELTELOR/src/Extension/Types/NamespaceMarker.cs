// The namespace that CodeGenerationVisu imports and calls nothing of; the marker makes it exist.
namespace Extension.Types
{
    internal static class NamespaceMarker
    {
    }
}
