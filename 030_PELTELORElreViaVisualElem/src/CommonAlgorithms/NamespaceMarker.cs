// The namespace that FindDynamicInstancesVisitor imports and calls nothing of; the marker makes it exist.
namespace PELTELOR.ElreVia.VisualElem.CommonAlgorithms
{
    internal static class NamespaceMarker
    {
    }
}
