// The namespace that CodeGenerationVisu imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualObject.DynamicInit
{
    internal static class NamespaceMarker
    {
    }
}
