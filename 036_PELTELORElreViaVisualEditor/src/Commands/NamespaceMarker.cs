// The namespace that VisualEditor imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualEditor.Commands
{
    internal static class NamespaceMarker
    {
    }
}
