// Stand-in for the host platform: VisualEditor imports this host namespace but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.Numeric
{
    internal static class NamespaceMarker
    {
    }
}
