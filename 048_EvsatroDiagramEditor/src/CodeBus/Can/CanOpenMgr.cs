using CodeObject;
using Evsatro.Devices;

namespace CodeBus.Can
{
    /// <summary>
    /// The CANopen manager below a CAN bus (of the type DeviceCategories.CANOpenManager).
    /// </summary>
    public static class CanOpenMgr
    {
        /// <summary>No file gives its id: chosen here.</summary>
        public const string DeviceId = "0000 0001";

        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, DeviceCategories.CANOpenManager, DeviceId));
    }
}
