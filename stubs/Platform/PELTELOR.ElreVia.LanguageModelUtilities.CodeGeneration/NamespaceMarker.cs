// Stand-in for the host platform: CodeGenerationVisu and ObjectFactory import this host namespace but call nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.LanguageModelUtilities.CodeGeneration
{
    internal static class NamespaceMarker
    {
    }
}
