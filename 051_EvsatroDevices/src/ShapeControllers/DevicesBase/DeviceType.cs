namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Values of <see cref="DeviceBase.DeviceType"/>, the host device type of a device in the diagram.
    /// </summary>
    public static class DeviceType
    {
        /// <summary>A device with no host device type (its type was never set).</summary>
        public const int Undefined = 0;
    }
}
