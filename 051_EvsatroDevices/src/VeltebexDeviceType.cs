namespace Evsatro.Devices
{
    /// <summary>
    /// Device types of the vendor's controllers.
    /// </summary>
    public enum VeltebexDeviceType
    {
        /// <summary>A device of the controller's bus, the CPU among them (the newer project update compares the same number).</summary>
        PLC = 40065,
    }
}
