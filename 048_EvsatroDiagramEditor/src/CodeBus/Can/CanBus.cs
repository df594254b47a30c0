using CodeObject;

namespace CodeBus.Can
{
    /// <summary>
    /// The CAN bus of a controller, the parent of the CAN managers.
    /// </summary>
    public static class CanBus
    {
        /// <summary>No file gives the CAN bus's device type: it was chosen here, the one below the CANopen manager's (16, DeviceCategories.CANOpenManager).</summary>
        public const int DeviceType = 15;

        /// <summary>No file gives its id: chosen here.</summary>
        public const string DeviceId = "0000 0001";

        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, DeviceType, DeviceId));
    }
}
