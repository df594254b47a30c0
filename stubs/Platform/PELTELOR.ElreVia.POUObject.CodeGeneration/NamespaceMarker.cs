// Stand-in for the host platform: CodeGenerationVisu, ObjectFactory, CallerLocation and VisualElemAdditionalCheck import this host namespace but call nothing of it; the marker makes it exist.
namespace PELTELOR.ElreVia.POUObject.CodeGeneration
{
    internal static class NamespaceMarker
    {
    }
}
