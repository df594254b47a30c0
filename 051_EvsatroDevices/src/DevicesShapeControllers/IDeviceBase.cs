namespace DevicesShapeControllers.DevicesBase
{
    using System;

    /// <summary>
    /// A device model of the catalogue and the diagram (a controller, module, rack, cable or accessory).
    /// </summary>
    public interface IDeviceBase
    {
        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the id of the device description the device stands for.
        /// </summary>
        string DeviceId { get; }

        /// <summary>
        /// Gets the type of the device description the device stands for.
        /// </summary>
        int DeviceType { get; }
    }

    /// <summary>
    /// A module: a device that sits in a rack slot and belongs to a family.
    /// </summary>
    public interface IModuleBase : IDeviceBase
    {
        Guid Family { get; }

        /// <summary>
        /// Gets the type of the module's device data (the wizard offers modules whose data is a power supply's as power supplies).
        /// </summary>
        Type DeviceDataType { get; }
    }
}
