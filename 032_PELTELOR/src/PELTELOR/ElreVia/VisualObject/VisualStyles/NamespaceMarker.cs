// The namespace that HotkeysCodeGeneration imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualObject.VisualStyles
{
    internal static class NamespaceMarker
    {
    }
}
