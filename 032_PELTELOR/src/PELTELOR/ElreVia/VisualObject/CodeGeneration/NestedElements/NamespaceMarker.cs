// The namespace that CodeGenerationVisu imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.NestedElements
{
    internal static class NamespaceMarker
    {
    }
}
