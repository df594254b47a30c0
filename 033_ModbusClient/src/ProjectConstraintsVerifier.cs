/*
 * Adds Modbus-specific checks and registrations to the base project constraints verifier. When all
 * system instances are available, it registers the Modbus binding types with the exportable-device
 * and mapping-device stores. Before each compile it runs the base checks first. It then sums the
 * maximum simultaneous requests of the client devices under each parent object in the primary
 * project, and posts a compile error for every parent whose sum exceeds the limit.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using CodeBase;
using CodeBase.Messages;
using Modbus.Client.Bindings;
using Protocols.Verifiers;
using CodeBase.DeviceBinding;
using System.Linq;
using System.Globalization;
using _3S.ElreVia.Core.LanguageModel;
using ImportExport;
using _3S.ElreVia.Core.Objects;

namespace Modbus.Client
{
  [TypeGuid("{114554c9-1953-4835-beab-48eb15197ed1}")]
  [SystemInterface("Modbus.Client.ProjectConstraintsVerifier")]
  public class ProjectConstraintsVerifier : BaseProjectConstraintsVerifier
  {
    //CMM65607
    //Modbus protocol does not allow use of more than 128 simultaneous requests. 
    private const int MaximumPermitedSimultaneousRequest = 128;

    public ProjectConstraintsVerifier()
      : base()
    {
    }

    public override void OnAllSystemInstancesAvailable()
    {
      base.OnAllSystemInstancesAvailable();
      AttachExportableDeviceBinding();
      AttachMappingDeviceBinding();
    }

    protected override void OnBeforeCompile(object sender, CompileEventArgs e)
    {
      // First base class verifications
      base.OnBeforeCompile(sender, e);

      //CMM65607
      var projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
      // Only the primary project is checked, and only after the base verifications have run.
      VerifyMaxRequestes(projectHandle);
    }

    private static void VerifyMaxRequestes(int projectHandle)
    {
      // The adapter is limited to ModbusClientDeviceBinding, the type the Cast below expects.
      var deviceAdapter = new DeviceAdapter();
      deviceAdapter.AddDeviceBindType(typeof(ModbusClientDeviceBinding));
      var devices = deviceAdapter.LoadDevices(projectHandle, false, true);

      // Pairs each device with the meta object stub of its parent object, which becomes the
      // grouping key.
      var mappedDevices = devices.Cast<ModbusClientDeviceBinding>()
                                         .Select(clientDevice => new
                                                          {
                                                            clientDevice,
                                                            clientMos = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, clientDevice.MetaObject.ParentObjectGuid)
                                                          });

      // Sums MaximumSimultaneousRequest for each parent. For example, devices of 50, 50 and 40
      // under one parent give 140, which exceeds 128 and raises an error, while 60 and 60 give 120
      // and pass.
      var devicesGrouped = mappedDevices.GroupBy(b => b.clientMos,
                                                 b => b.clientDevice.MaximumSimultaneousRequest,
                                                 (mos, count) => new
                                                                   {
                                                                     mos,
                                                                     count = count.Sum()
                                                                   });

      foreach (var device in devicesGrouped)
      {
        // A sum of exactly 128 is allowed; only a larger sum is reported.
        if (device.count > MaximumPermitedSimultaneousRequest)
        {
          // The message is tied to the parent object's GUID and formatted with its name, the sum
          // and the limit. It is stored as an error-severity compile message.
          var message = new Message(projectHandle, device.mos.ObjectGuid, string.Format(CultureInfo.InvariantCulture,Strings.ProjectConstraintVerifier_MaxSimultaneousRequests, device.mos.Name, device.count, MaximumPermitedSimultaneousRequest), _3S.ElreVia.Core.Messages.Severity.Error);
          CompilationMessageStore.AddMessage(message);
        }
      }
    }

    private void AttachExportableDeviceBinding()
    {
      var storeExportableDeviceBinding = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>();
      // Registers all eleven Modbus binding types, the NX5100, client and master variants, with
      // the exportable device binding store.
      storeExportableDeviceBinding.Add(typeof(ModbusClientNX5100Binding));
      storeExportableDeviceBinding.Add(typeof(ModbusClientNX5100MappingBinding));
      storeExportableDeviceBinding.Add(typeof(ModbusClientNX5100RequestBinding));
      storeExportableDeviceBinding.Add(typeof(ModbusClientBinding));
      storeExportableDeviceBinding.Add(typeof(ModbusClientDeviceBinding));
      storeExportableDeviceBinding.Add(typeof(ModbusClientDeviceMappingBinding));
      storeExportableDeviceBinding.Add(typeof(ModbusClientDeviceRequestBinding));
      storeExportableDeviceBinding.Add(typeof(ModbusMasterBinding));
      storeExportableDeviceBinding.Add(typeof(ModbusMasterDeviceBinding));
      storeExportableDeviceBinding.Add(typeof(ModbusMasterDeviceMappingBinding));
      storeExportableDeviceBinding.Add(typeof(ModbusMasterDeviceRequestBinding));
    }

    private void AttachMappingDeviceBinding()
    {
      var storeMappingDeviceBinding = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreMappingDeviceBinding>();
      // Only the two device mapping bindings are registered as mapping bindings.
      storeMappingDeviceBinding.Add(typeof(ModbusClientDeviceMappingBinding));
      storeMappingDeviceBinding.Add(typeof(ModbusMasterDeviceMappingBinding));
    }
  }
}
