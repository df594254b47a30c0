using CodeObject;
using Evsatro.Devices;

namespace CodeBus.Can
{
    /// <summary>
    /// The CANopen manager with soft motion below a CAN bus, of the CANopen manager's type.
    /// </summary>
    public static class CanOpenMgrMotion
    {
        /// <summary>No file gives its id: chosen here, the one after the plain manager's.</summary>
        public const string DeviceId = "0000 0002";

        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, DeviceCategories.CANOpenManager, DeviceId));
    }
}
