/*
 * Answers true only when the stub is an interface connector whose parent device is identified as
 * one of the NX5000, NX3035 or NX3035R PLC devices; every other stub, including connectors under
 * other devices, yields false.
 */
namespace Evsatro.DiagramEditor.DevicesServices {
  using DeviceService;
  using _3S.ElreVia.Core.Components;
  using CodeBase;
  using CodeBase.Enuns;
  using CodeObject;
  using _3S.ElreVia.Core.Objects;
  using Evsatro.Devices.Configurations.Helpers;
  using Evsatro.Devices.ShapeControllers.Modules;

  [TypeGuid("{9a44c87f-9692-4afd-a206-9d65cbd7a6aa}")]
  public class DeviceCatalogueCustom : IDeviceCatalogueCustom {
    public bool IsRelationshipForParent(IMetaObjectStub stub) {
      if (ParameterHelper.IsInterfaceConnector(stub)) {
        // The parent's identification is matched against each model's identification id together
        // with the PLC device type.
        var identification = CodeObject.Devicer.GetDeviceIdentification(stub.GetParent());

        bool isPLCNX5000 = Devicer.IsDevice(identification, (int)DeviceType.PLC_device, NX5000.DeviceIdentificationId);
        bool isPLCNX3035 = Devicer.IsDevice(identification, (int)DeviceType.PLC_device, NX3035.DeviceIdentificationId);
        bool isPLCNX3035R35 = Devicer.IsDevice(identification, (int)DeviceType.PLC_device, NX3035R.DeviceIdentificationId);
        
        if ((isPLCNX5000 || isPLCNX3035 || isPLCNX3035R35))
          return true;
      }

      return false;
    }
  }
}
