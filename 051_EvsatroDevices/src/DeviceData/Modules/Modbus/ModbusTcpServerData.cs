namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
  using System;
  using System.CodeDom;
  using System.Xml.Serialization;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Utilities.IecVar;

  /// <summary>
  /// Entity data for Modbus TCP Server.
  /// </summary>
  [Serializable]
  public class ModbusTcpServerData : ModbusDataBase
  {
    /// <summary>
    /// Instantiates a new <see cref="ModbusTcpServerData"/> object.
    /// </summary>
    public ModbusTcpServerData()
      : base("1026 F001")
    {
    }

    /// <summary>
    /// Instantiates a new <see cref="ModbusTcpServerData"/> object for 
    /// specified unique identifier of device and configuration.
    /// </summary>
    /// <param name="uniqueId">Unique device identifier.</param>
    /// <param name="configuration">Configuration for device.</param>
    public ModbusTcpServerData(Guid uniqueId, Configuration configuration)
      : base(uniqueId, configuration, "1026 F001")
    {
    }

    /// <summary>
    /// Instantiates a new <see cref="ModbusTcpServerData"/> object for 
    /// specified original device.
    /// </summary>
    /// <param name="device">The original device.</param>
    public ModbusTcpServerData(IDeviceObject device)
      : base(device, "1026 F001")
    {
    }

    /// <summary>
    /// Gets a value indicting whether the communication parameters are 
    /// serial or not; <c>false</c> for TCP devices and <c>true</c> for 
    /// RS-232, RS-422 or RS-485 devices.
    /// </summary>
    [XmlIgnore]
    protected override bool IsSerial
    {
      // Fixed to false, so the communication parameters of this server entry are always handled as
      // TCP, never as RS-232, RS-422 or RS-485, whatever the configuration holds.
      get { return false; }
    }
  }
}
