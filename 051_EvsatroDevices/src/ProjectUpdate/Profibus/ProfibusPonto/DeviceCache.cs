/*
 * Records a device's stub, name, GUID, identification and the host parameters of its connector of
 * one given module type. NetworkFactory reads these after removing the original object from the
 * project to rebuild it.
 */
namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    using System;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeBase.Extensions;
    using CodeObject;

    public class DeviceCache
    {
        public DeviceCache(IDeviceObject deviceOject, int connectorModuleType)
        {
            this.Stub = deviceOject.ToStub();
            this.Name = this.Stub.Name;
            this.ObjectGuid = this.Stub.ObjectGuid;
            this.ChildConnector = deviceOject.Connectors.GetConnector(connectorModuleType);
            // Only that one connector's host parameter set is kept.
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
