// Stand-in for the host platform: the visualisation's code generation import this host namespace but call nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.Core.BuildSystem
{
    internal static class NamespaceMarker
    {
    }
}
