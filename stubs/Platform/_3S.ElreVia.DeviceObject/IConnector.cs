// Stand-in for the host platform: a connector of a device and its parameters.
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IConnector
    {
        IParameterSet HostParameterSet { get; }

        IEnumerable Adapters { get; }

        int ModuleType { get; }

        ConnectorRole ConnectorRole { get; }

        IDeviceObject GetDeviceObject();
    }

    public interface IConnectorCollection : IEnumerable
    {
        int Count { get; }

        IConnector this[int nIndex] { get; }
    }

    public interface IExplicitConnector : _3S.ElreVia.Core.Objects.IObject
    {
    }
}
