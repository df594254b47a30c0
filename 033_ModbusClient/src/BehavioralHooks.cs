/*
 * Registers six Modbus client and master binding types with the data location update service. The
 * constructor only subscribes to the component manager's all-instances-created event. The
 * registration runs from that handler, so the service is fetched from the instance factory once
 * every system instance exists.
 */
using _3S.ElreVia.Core.Components;
using Modbus.Client.Bindings;
using Protocols.DataLocation;
using System;
using System.Windows.Forms;

namespace Modbus.Client
{
  [TypeGuid("{94B29EB9-CC2A-46D3-A838-B061F3809A5F}")]
  [SystemInterface("Modbus.Client.BehavioralHooks")]
  public class BehavioralHooks
  {

    public BehavioralHooks()
    {
      ComponentManager.Singleton.AllSystemInstancesCreated += OnAllSystemInstancesCreated;
    }

    private static void AddTypesToDataLocationUpdate()
    {
      // The service is looked up here, inside the event handler, and not in the constructor.
      var dataLocationUpdate = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDataLocationUpdate>();

      dataLocationUpdate.AddDeviceBindingType(typeof(ModbusClientBinding));
      dataLocationUpdate.AddDeviceBindingType(typeof(ModbusClientDeviceMappingBinding));
      dataLocationUpdate.AddDeviceBindingType(typeof(ModbusClientDeviceRequestBinding));
      dataLocationUpdate.AddDeviceBindingType(typeof(ModbusMasterBinding));
      dataLocationUpdate.AddDeviceBindingType(typeof(ModbusMasterDeviceMappingBinding));
      dataLocationUpdate.AddDeviceBindingType(typeof(ModbusMasterDeviceRequestBinding));
    }

    private void OnAllSystemInstancesCreated(object sender, EventArgs e)
    {
      AddTypesToDataLocationUpdate();
    }

  }
}
