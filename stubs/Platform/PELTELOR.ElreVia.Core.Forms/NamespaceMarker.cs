// Stand-in for the host platform: VisualCommands imports this host namespace but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.Core.Forms
{
    internal static class NamespaceMarker
    {
    }
}
