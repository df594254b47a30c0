// Stand-in for the host platform: parts import this host namespace but call nothing of it; the marker makes it exist.
namespace VisuGenerated
{
    internal static class NamespaceMarker
    {
    }
}
