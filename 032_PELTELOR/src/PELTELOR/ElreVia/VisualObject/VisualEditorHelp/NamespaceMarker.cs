// The namespace that VisualElemAdditionalCheck imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualObject.VisualEditorHelp
{
    internal static class NamespaceMarker
    {
    }
}
