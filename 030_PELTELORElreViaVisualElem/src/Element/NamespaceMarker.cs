// The namespace that the visualisation's code generation imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualElem.Element
{
    internal static class NamespaceMarker
    {
    }
}
