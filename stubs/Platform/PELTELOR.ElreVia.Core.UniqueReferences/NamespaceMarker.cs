// Stand-in for the host platform: VisualManagerObjectRefactoringSupport imports this host namespace but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.Core.UniqueReferences
{
    internal static class NamespaceMarker
    {
    }
}
