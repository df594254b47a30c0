namespace Evsatro.DiagramEditor.ModulePages
{
  #region Using Directives

  using _3S.ElreVia.Core.Device;
  using _3S.ElreVia.Core.Components;
  using _3S.ElreVia.DeviceEditor;
  using _3S.ElreVia.DeviceObject;

  using Evsatro.Devices;

  #endregion

  /// <summary>
  /// Factory that offers the Modbus connector editor for built-in Modbus devices and declines
  /// everything else.
  /// </summary>
  [TypeGuid("f664fa3c-3c02-43b5-955c-bbc9e8341a20")]
  public class ModbusConnectorEditorFactory : IConnectorEditorFactory
  {
    #region IConnectorEditorFactory

    public IConnectorEditor Create(_3S.ElreVia.DeviceObject.IDeviceObject deviceObject, _3S.ElreVia.DeviceObject.IConnector connector, HideParameterDelegate paramFilter)
    {
      // Rejected pseudo devices get no editor, which matches the -1 that GetMatch returns for
      // them.
      if (AcceptObject(deviceObject))
      {
        // Module identifications are excluded even when the Id matches, so module instances under
        // a device never get this editor.
        if (deviceObject.DeviceIdentification is IModuleIdentification)
        {
          // Don't provide an editor for a device module
          return null;
        }

        // Detect if this is a known built-in Modbus device
        IDeviceIdentification modbusDeviceId = DetectModbusDevice(deviceObject, connector);
        if (modbusDeviceId == null)
        {
          // No editor for this device
          return null;
        }

        return new ModbusConnectorEditor(modbusDeviceId);
      }

      // No editor for this device
      return null;
    }
    
    /// <summary>
    /// Returns 1000 for a recognized built-in device and -1 otherwise; Create relies on these
    /// answers agreeing with DetectModbusDevice.
    /// </summary>
    public int GetMatch(_3S.ElreVia.DeviceObject.IDeviceObject deviceObject, _3S.ElreVia.DeviceObject.IConnector connector)
    {
      if (AcceptObject(deviceObject))
      {
        // Detect if this is a known built-in Modbus device
        IDeviceIdentification modbusDeviceId = DetectModbusDevice(deviceObject, connector);

        if (modbusDeviceId != null)
        {
          return 1000;
        }
      }

      // No editor for this device
      return -1;
    }
    #endregion IConnectorEditorFactory

    #region Additional

    /// <summary>
    /// A device qualifies only when the device category, the connector module type and the
    /// identification Id all agree; otherwise it returns null. The number pairs are 43111 for the
    /// server, 43121 for the slave, 43112 for the client and 43122 for the master.
    /// </summary>
    private static IDeviceIdentification DetectModbusDevice(IDeviceObject deviceObject, _3S.ElreVia.DeviceObject.IConnector connector)
    {
      // Determine if the given device and connector think this is a built-in Modbus TCP server device type
      if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43111) && (connector.ModuleType == 43111) && (deviceObject.DeviceIdentification.Id == "1026 F001"))
      {
        return deviceObject.DeviceIdentification;
      }

      // Determine if the given device and connector think this is a built-in Modbus RTU slave device type
      if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43121) && (connector.ModuleType == 43121) && (deviceObject.DeviceIdentification.Id == "1026 F003"))
      {
        return deviceObject.DeviceIdentification;
      }

      // Determine if the given device and connector think this is a built-in Modbus TCP client device type
      if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43112) && (connector.ModuleType == 43112) && (deviceObject.DeviceIdentification.Id == "1026 F002"))
      {
        return deviceObject.DeviceIdentification;
      }

      // Determine if the given device and connector think this is a built-in Modbus RTU Master device type
      if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43122) && (connector.ModuleType == 43122) && (deviceObject.DeviceIdentification.Id == "1026 F004"))
      {
        return deviceObject.DeviceIdentification;
      }

      // No Modbus device detected
      return null;
    }

    /// <summary>
    /// Returns false for the entry, exit and instance Ids so those pseudo devices never get this
    /// editor.
    /// </summary>
    private static bool AcceptObject(_3S.ElreVia.DeviceObject.IDeviceObject deviceObject)
    {
      // Don't apply to "Fake" Modbus devices
      bool isModbusEntry = deviceObject.DeviceIdentification.Id == "1026 F012";
      bool isModbusExit = deviceObject.DeviceIdentification.Id == "1026 F014";
      bool isModbusClientInstance = deviceObject.DeviceIdentification.Id == "1026 G001";
      bool isModbusServerInstance = deviceObject.DeviceIdentification.Id == "1026 G003";

      return !(isModbusEntry || isModbusExit || isModbusClientInstance || isModbusServerInstance);
    }
    #endregion Additional
  }
}
