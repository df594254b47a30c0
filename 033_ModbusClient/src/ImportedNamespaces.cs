// BaseMappingBinding imports these namespaces; none of the types it uses stand in them, so each
// holds only this marker to let the imports compile. They stay in this assembly: a global
// Utility namespace in CodeBase would clash with the Utility alias of 056.
namespace Utility.Mapping
{
    internal static class NamespaceMarker
    {
    }
}

namespace Utility.DeviceIndex
{
    internal static class NamespaceMarker
    {
    }
}
