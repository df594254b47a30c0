namespace Modbus.Server
{
  /// <summary>
  /// Class with some data interchange constants used by a modbus slave device binding to
  /// communicate with parameter/mapping interfaces and connectors.
  /// </summary>
  public static class ModbusSlaveCommon
  {
    /// <summary>
    /// The Modbus Slave DeviceId specific to each CPU type.
    /// </summary>
    public const string DeviceId = "1026 G003";

    /// <summary>
    /// Connector interface name of the Device.
    /// </summary>
    public const string ConnectorInterfaceName = "Nexto.MB_SLAVE";

    /// <summary>
    /// Name of the help file of the Modbus slave device.
    /// </summary>
    public const string HelpFile = "Veltebex.Hadron.Modbus.Slave.chm";

    /// <summary>
    /// Id of the "Slave address" parameter.
    /// </summary>
    public const long SlaveAddressParameterId = 0x07U;

    /// <summary>
    /// Id of the "Send delay" parameter.
    /// </summary>
    public const long SendDelayParameterId = 0x04U;

    /// <summary>
    /// Id of the "Minimum interframe" parameter.
    /// </summary>
    public const long MinimumInterframeParameterId = 0x05U;

    #region Auxiliary constants
    /// <summary>
    /// Id of the "TaskCycle" parameter.
    /// </summary>
    public const long TaskCycleParameterId = 0x02U;
    #endregion

    

  }
}
