// Stand-in for the host platform: what the device manager knows of one device: where it is and its connectors.
using System;
using _3S.ElreVia.Core.Objects;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceManagerInfo
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        IList<IConnector> FindConnectors(int nModuleType, ConnectorRole? role);

        IList<IConnector> FindConnectors(int nModuleType);

        bool IsDevice { get; }

        IObject Object { get; }
    }
}
