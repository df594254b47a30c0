/*
 * Registers the four Modbus server and slave binding types with the data-location update service.
 * It waits until the component manager reports that all system instances exist, so that the
 * service can be resolved.
 */
using System;
using _3S.ElreVia.Core.Components;
using Modbus.Server.Bindings;
using Protocols.DataLocation;

namespace Modbus.Server
{
    [TypeGuid("{86452B19-83EB-4872-8EF5-00241A3D0ED2}")]
    [SystemInterface("Modbus.Server.BehavioralHooks")]
    public class BehavioralHooks
    {
        public BehavioralHooks()
        {
            // Subscription happens in the constructor and is never removed, so the registration
            // runs each time the event is raised.
            ComponentManager.Singleton.AllSystemInstancesCreated += OnAllSystemInstancesCreated;
        }

        private static void AddTypesToDataLocationUpdate()
        {
            var dataLocationInstace = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDataLocationUpdate>();
            dataLocationInstace.AddDeviceBindingType(typeof(ModbusServerMappingBinding));
            dataLocationInstace.AddDeviceBindingType(typeof(ModbusServerBinding));
            dataLocationInstace.AddDeviceBindingType(typeof(ModbusSlaveMappingBinding));
            dataLocationInstace.AddDeviceBindingType(typeof(ModbusSlaveBinding));
        }

        private void OnAllSystemInstancesCreated(object sender, EventArgs e) => AddTypesToDataLocationUpdate();
    }
}
