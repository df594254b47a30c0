namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// Defines the properties and methods of a Power Supply <see cref="DeviceDataBase"/>
    /// </summary>
    public interface IPowerSupply : IDeviceDataBase
    {
        /// <summary>
        /// Gets the current consumption.
        /// </summary>
        int CurrentConsumption { get; }
    }
}
