namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Values of <see cref="DeviceBase.DeviceType"/>, the host device type of a device in the diagram.
    /// </summary>
    public static class DeviceType
    {
        /// <summary>A device with no host device type (its type was never set).</summary>
        public const int Undefined = 0;

        /// <summary>A programmable controller as the host types it (the target, DeviceHelper.TargetType), as the wizard's rack holds the PLC.</summary>
        public const int BareCoDeSysCPU = 4096;

        /// <summary>A module of the controller's bus, a CPU module among them (the slave type, DeviceHelper.SlaveEthercatDeviceType).</summary>
        public const int AmbiesModule = 40065;
    }
}
