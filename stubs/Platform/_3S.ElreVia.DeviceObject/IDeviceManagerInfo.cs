// Stand-in for the host platform: what the device manager knows of one device: where it is and its connectors.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceManagerInfo
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        IList<IConnector> FindConnectors(int nModuleType, ConnectorRole? role);
    }
}
