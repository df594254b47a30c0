namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// The values of <see cref="IBusExpansion.ConnectionType"/>: bit flags of the connected cable
    /// ports, as BusExpansionCablesAutoConnection sets them (IN 0x1).
    /// </summary>
    public static class ConnectionType
    {
        /// <summary>Only the input port has a cable.</summary>
        public const int Input = 0x1;
    }
}
