using System;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>Finds the PLC above an object and the connectors of the Profibus devices.</summary>
    class ConfigManager
    {
        /// <summary>
        /// The GUID of the top-level object above objectGuid (the object itself when it has no
        /// parent), or Guid.Empty when the object does not exist.
        /// </summary>
        internal static Guid GetPLCGuid(int projectHandle, Guid objectGuid)
        {
            if (objectGuid == Guid.Empty || !APEnvironment.ObjectMgr.ExistsObject(projectHandle, objectGuid))
                return Guid.Empty;
            IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
            while (stub.ParentObjectGuid != Guid.Empty)
                stub = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, stub.ParentObjectGuid);
            return stub.ObjectGuid;
        }

        /// <summary>The connector by which a module is plugged into its slave, or null for other devices.</summary>
        internal static IConnector GetModuleChildConnector(IDeviceManagerInfo info)
        {
            return info.FindConnectors(ModuleTypeIds.Module, ConnectorRole.Child).FirstOrDefault();
        }

        /// <summary>The connector of a slave that holds its station address, or null.</summary>
        internal static IConnector GetSlaveConnector(IDeviceManagerInfo info)
        {
            return info.FindConnectors(ModuleTypeIds.DpSlave, ConnectorRole.Child).FirstOrDefault(c => c.HostParameterSet.Contains(SlaveParams.StationAddress.Id));
        }
    }
}
