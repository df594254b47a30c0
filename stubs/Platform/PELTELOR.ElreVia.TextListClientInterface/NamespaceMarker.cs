// Stand-in for the host platform: FindDynamicInstancesVisitor imports this host namespace but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.TextListClientInterface
{
    internal static class NamespaceMarker
    {
    }
}
