/*
 * Snapshots a device object so it can be re-created later. The constructor fetches the device's
 * stub, name, guid and identification once, along with the connector of the given type and that
 * connector's host parameter set.
 */
using System;
using CodeObject;
using CodeBase.Extensions;
using CodeBase;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    public class DeviceCache
    {
        public DeviceCache(IDeviceObject deviceOject, int connectorModuleType)
        {
            this.Stub = deviceOject.ToStub();
            this.Name = this.Stub.Name;
            this.ObjectGuid = this.Stub.ObjectGuid;
            // The connector type chosen here decides which parameter set is cached; NetworkFactory
            // passes 33 for the slave and 36 for modules.
            this.ChildConnector = deviceOject.Connectors.GetConnector(connectorModuleType);
            this.Parameters = this.ChildConnector.HostParameterSet;
            this.DeviceIdentification = deviceOject.DeviceIdentification;
        }
        public IDeviceIdentification DeviceIdentification { get; }
        public IMetaObjectStub Stub { get; }
        public string Name { get; }
        public Guid ObjectGuid { get; }
        public IParameterSet Parameters { get; }
        public IConnector ChildConnector { get; }
    }
}
