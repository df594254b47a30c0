// Stand-in for the host platform: the host namespace that VisualManagerObject imports and calls nothing of; its marker stands in
// the importing assembly, as in the stand-in assembly the namespace would hide the object manager class the stand-ins use.
namespace PELTELOR.ElreVia.ObjectManager
{
    internal static class NamespaceMarker
    {
    }
}
