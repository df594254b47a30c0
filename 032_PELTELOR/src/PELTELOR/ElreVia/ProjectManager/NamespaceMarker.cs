// Stand-in for the host platform: the host namespace that VisualEditor imports and calls nothing of; its marker stands in
// the importing assembly, as in the stand-in assembly the namespace would hide the project manager class the stand-ins use.
namespace PELTELOR.ElreVia.ProjectManager
{
    internal static class NamespaceMarker
    {
    }
}
