// Stand-in for the host platform: VisualEditor, VisualElemAdditionalCheck import this host namespace but call nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.TraceConfigInterface
{
    internal static class NamespaceMarker
    {
    }
}
