// Stand-in for the host platform: VisuElemFrameSelection.cs imports the element repository under this name but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualElementRepository
{
    internal static class NamespaceMarker
    {
    }
}
