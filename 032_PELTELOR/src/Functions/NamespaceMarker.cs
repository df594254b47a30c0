// The namespace that CodeGenerationVisu imports and calls nothing of; the marker makes it exist.
namespace Functions
{
    internal static class NamespaceMarker
    {
    }
}
