namespace Modbus.Client.Bindings
{
    /// <summary>
    /// The transport used to frame requests.
    /// </summary>
    public enum ModbusProtocol
    {
        /// <summary>
        /// Modbus with TCP.
        /// </summary>
        Tcp = 0,

        /// <summary>
        /// Modbus with RTU over TCP.
        /// </summary>
        RtuOverTcp = 1,
    }
}
