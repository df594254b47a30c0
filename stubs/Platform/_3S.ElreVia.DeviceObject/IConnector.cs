// Stand-in for the host platform: a connector of a device and its parameters.
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IConnector
    {
        IParameterSet HostParameterSet { get; }

        int ModuleType { get; }

        ConnectorRole ConnectorRole { get; }

        IDeviceObject GetDeviceObject();

        IAdapterList Adapters { get; }
    }

    /// <summary>The slots of a parent connector; each holds the guids of the devices plugged in.</summary>
    public interface IAdapterList : IEnumerable
    {
        int Count { get; }

        IAdapter this[int nIndex] { get; }
    }

    public interface IAdapter
    {
        System.Guid[] Modules { get; }
    }

    public interface IConnectorCollection : IEnumerable
    {
        int Count { get; }

        IConnector this[int nIndex] { get; }
    }

    public interface IExplicitConnector : _3S.ElreVia.Core.Objects.IObject, IConnector
    {
    }
}
