// The namespace that CodeGenerationVisu imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualObject.Com
{
    internal static class NamespaceMarker
    {
    }
}
