namespace Evsatro.Devices
{
    /// <summary>
    /// Expose device descriptions and device information.                                                                                           
    /// </summary>
    public interface IHasDeviceDescription
    {
        /// <summary>
        /// Gets the device (module) identification.
        /// </summary>
        string DeviceId { get; }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        int DeviceType { get; }

        /// <summary>
        /// Gets the categories the device belongs to.
        /// </summary>
        int[] DeviceCategory { get; }

        /// <summary>
        /// Gets the device version.
        /// </summary>
        string DeviceVersion { get; }
    }
}
