// Stand-in for the host platform: a connector of a device and its parameters.
using System.Collections;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IConnector
    {
        IParameterSet HostParameterSet { get; }

        IAdapterList Adapters { get; }

        int ModuleType { get; }

        ConnectorRole ConnectorRole { get; }

        string Interface { get; }

        IDeviceObject GetDeviceObject();

        /// <summary>The custom items the device description gives the connector.</summary>
        ICustomItemList CustomItems { get; }

        int ConnectorId { get; }

        int HostPath { get; }

        bool IsExplicit { get; }

        /// <summary>The interface's name as the user sees it.</summary>
        string VisibleInterfaceName { get; }
    }

    public interface IConnector2 : IConnector
    {
        IDriverInfo DriverInfo { get; }
    }

    public interface IConnector3 : IConnector2
    {
        /// <summary>The device the connector belongs to.</summary>
        IDeviceObject GetHost();
    }

    public interface IConnector4 : IConnector3
    {
    }

    public interface IConnector5 : IConnector4
    {
        /// <summary>Walks the modules plugged below the connector's device.</summary>
        IIoModuleIterator CreateModuleIterator();
    }

    public interface IConnector6 : IConnector5
    {
        /// <summary>The identifiers of the editor pages the device description allows.</summary>
        string[] AllowedPages { get; }
    }

    public interface IConnectorCollection : IEnumerable
    {
        int Count { get; }

        IConnector this[int nIndex] { get; }

        /// <summary>The first connector of the module type, or null.</summary>
        IConnector GetConnector(int nModuleType);

        /// <summary>The first connector of the interface, or null.</summary>
        IConnector GetConnector(string stInterface);

        /// <summary>The first connector of the interface in the role, or null.</summary>
        IConnector GetConnector(string stInterface, ConnectorRole role);
    }

    public interface IConnectorCollection2 : IConnectorCollection
    {
        /// <summary>The connector with the id, or null.</summary>
        IConnector GetById(int nConnectorId);
    }

    public interface IConnector7 : IConnector6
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

    public interface IConnector9 : IConnector7
    {
    }

    public interface IConnector10 : IConnector9
    {
    }
}
