// Stand-in for the host platform: CodeGenerationVisu imports this host namespace but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.UserManagementInterface
{
    internal static class NamespaceMarker
    {
    }
}
