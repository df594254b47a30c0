// The element creators import the namespace of the elements' XML descriptions; nothing of it is used yet, and the
// marker makes it exist.
namespace PELTELOR.ElreVia.VisualElementXml
{
    internal static class NamespaceMarker
    {
    }
}
