// Stand-in for the host platform: VisualCommands imports this host namespace but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.Core.Operations
{
    internal static class NamespaceMarker
    {
    }
}
