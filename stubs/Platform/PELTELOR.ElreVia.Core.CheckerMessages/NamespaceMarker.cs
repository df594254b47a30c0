// Stand-in for the host platform: HotkeysCodeGeneration imports this host namespace but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.Core.CheckerMessages
{
    internal static class NamespaceMarker
    {
    }
}
