// Stand-in for the host platform: VarAssignGeneratorVisitor imports this host namespace but calls nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.Core.LanguageModel.Serialization
{
    internal static class NamespaceMarker
    {
    }
}
