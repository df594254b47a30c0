namespace Evsatro.Devices
{
    /// <summary>
    /// Interface used in .utility and workbench for requesting information about a module
    /// </summary>
    public interface IHasDeviceDescription
    {
        /// <summary>
        /// Module catalogue id
        /// </summary>
        /// <value>The device identifier.</value>
        string DeviceId { get; }
        /// <summary>
        /// Device community/manufacturer
        /// </summary>
        /// <value>The type of the device.</value>
        int DeviceType { get; }
        /// <summary>
        /// Module category
        /// </summary>
        int[] DeviceCategory { get; }
        /// <summary>
        /// Module version
        /// </summary>
        /// <value>The device version.</value>
        string DeviceVersion { get; }
    }
}
