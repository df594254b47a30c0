/*
 * Once all system instances are available, registers the Modbus binding types with three
 * project-wide stores. The server binding goes in as a listen device, all four server and slave
 * types as exportable, and the two mapping types as mapping devices.
 */
using _3S.ElreVia.Core.Components;
using CodeBase;
using ImportExport;
using Modbus.Server.Bindings;
using Protocols;
using Protocols.Verifiers;

namespace Modbus.Server
{
    [TypeGuid("{7027cf4b-1c60-4662-a3c0-8a7bba757550}")]
    [SystemInterface("Modbus.Server.ProjectConstraintsVerifier")]
    public class ProjectConstraintsVerifier : BaseProjectConstraintsVerifier
    {
        public override void OnAllSystemInstancesAvailable()
        {
            // The base initialisation runs first, before the Modbus types are added to the stores.
            base.OnAllSystemInstancesAvailable();
            AttachListenDeviceBinding();
            AttachExportableDeviceBinding();
            AttachMappingDeviceBinding();
        }

        private void AttachListenDeviceBinding()
        {
            var storeListenDevice = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreListenDeviceBinding>();
            storeListenDevice.Add(typeof(ModbusServerBinding));
        }

        private void AttachExportableDeviceBinding()
        {
            var storeExportable = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>();
            storeExportable.Add(typeof(ModbusServerBinding));
            storeExportable.Add(typeof(ModbusServerMappingBinding));
            storeExportable.Add(typeof(ModbusSlaveBinding));
            storeExportable.Add(typeof(ModbusSlaveMappingBinding));
        }

        /// <summary>
        /// Only the two mapping binding types go here; the server and slave bindings themselves are
        /// not registered as mapping devices.
        /// </summary>
        private void AttachMappingDeviceBinding()
        {
            var storeMappingDevice = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreMappingDeviceBinding>();
            storeMappingDevice.Add(typeof(ModbusServerMappingBinding));
            storeMappingDevice.Add(typeof(ModbusSlaveMappingBinding));
        }
    }
}
