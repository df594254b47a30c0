namespace Modbus.Client.Bindings
{
    /// <summary>
    /// How the client closes its socket connection.
    /// </summary>
    public enum ConnectionMode
    {
        /// <summary>
        /// Close socket after timeout.
        /// </summary>
        CloseAfterTimeOut = 0,

        /// <summary>
        /// Close socket at end of cycle.
        /// </summary>
        CloseAtEnd = 1,

        /// <summary>
        /// Close socket if no response since time t.
        /// </summary>
        CloseByTime = 2,
    }
}
