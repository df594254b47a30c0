namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// Provides access to Rack position.
    /// </summary>
    public interface IRackPosition
    {
        /// <summary>
        /// Gets the Rack number.
        /// </summary>
        int RackNum { get; }

        /// <summary>
        /// Gets the Rack slot.
        /// </summary>
        int RackSlot { get; }

        /// <summary>
        /// Gets the Rack size.
        /// </summary>
        int RackSize { get; }
    }
}
