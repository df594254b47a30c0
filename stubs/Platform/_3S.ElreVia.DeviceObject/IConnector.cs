// Stand-in for the host platform: a connector of a device and its parameters.
using System.Collections;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IConnector
    {
        IParameterSet HostParameterSet { get; }

        IEnumerable Adapters { get; }

        int ModuleType { get; }

        ConnectorRole ConnectorRole { get; }

        string Interface { get; }

        IDeviceObject GetDeviceObject();
    }

    public interface IConnectorCollection : IEnumerable
    {
        int Count { get; }

        IConnector this[int nIndex] { get; }
    }

    public interface IConnector7 : IConnector
    {
        IEnumerable<string> AdditionalInterfaces { get; }
    }

    public interface IExplicitConnector : _3S.ElreVia.Core.Objects.IObject, IConnector
    {
        string Interface { get; }

        string VisibleInterfaceName { get; }

        int ConnectorId { get; }

        int HostPath { get; }

        bool IsExplicit { get; }

        IEnumerable<string> GetPossibleInterfacesForInsert(int nIndex);
    }
}
