namespace Evsatro.Devices
{
    /// <summary>
    /// Device types (the type of a device identification) by the class of device they describe.
    /// </summary>
    public static class DeviceClass
    {
        /// <summary>A PROFIBUS DP slave's I/O module device (the type the DPV1 heads are checked with).</summary>
        public const int IoModule = DeviceObjectTypeConstants.Profibus;
    }
}
