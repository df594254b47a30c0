// Stand-in for the host platform: VisualElemAdditionalCheck imports this host namespace but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.ProjectInfoObject
{
    internal static class NamespaceMarker
    {
    }
}
