namespace Modbus.Server
{
  /// <summary>
  /// Class with some data interchange constants used by a server device bindings to
  /// communicate with parameter interfaces and connectors.
  /// </summary>
  public static class ModbusServerCommon
  {
    /// <summary>
    /// The Modbus Server DeviceId specific to each CPU type.
    /// </summary>
    public const string DeviceId = "1026 G001";

    /// <summary>
    /// Connector interface name of the Device.
    /// </summary>
    public const string ConnectorInterfaceName = "Nexto.MB_SERVER";

    /// <summary>
    /// Name of the help file of the Modbus TCP/IP server device.
    /// </summary>
    public const string HelpFile = "Veltebex.Hadron.Modbus.Server.chm";

    /// <summary>
    /// Id of the "TCP port" parameter.
    /// </summary>
    public const long TcpPortParameterId = 0x00U;

    /// <summary>
    /// Id of the "Protocol" parameter.
    /// </summary>
    public const long ProtocolParameterId = 0x04U;

    #region Auxiliary constants
    /// <summary>
    /// Id of the "TaskCycle" parameter.
    /// </summary>
    public const long TaskCycleParameterId = 0x02U;
    #endregion

    /// <summary>
    /// ID of the "Connection Inactivity (sec)" parameter.
    /// </summary>
    public const long ConnectionInactivityTimeOutParameterId = 0x03U;

    /// <summary>
    /// ID of the "Write filter IP" parameter.
    /// </summary>
    public const long WriteFilterIPParameterId = 0x05U;

    /// <summary>
    /// ID of the "Write filter mask" parameter.
    /// </summary>
    public const long WriteFilterMaskParameterId = 0x06U;

    /// <summary>
    /// ID of the "Read filter IP" parameter.
    /// </summary>
    public const long ReadFilterIPParameterId = 0x07U;

    /// <summary>
    /// ID of the "Read filter mask" parameter.
    /// </summary>
    public const long ReadFilterMaskParameterId = 0x08U;


  }
}
