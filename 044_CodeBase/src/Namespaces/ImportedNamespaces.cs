// The parts' files import these namespaces; none of the types they use stand in them, so each
// holds only this marker to let the imports compile.
namespace CodeBase.DeviceIndexes
{
    internal static class NamespaceMarker
    {
    }
}

namespace CodeBase.Translation
{
    internal static class NamespaceMarker
    {
    }
}
