using CodeObject;
using Evsatro.Devices.Configurations.Helpers;

namespace CodeBus.Can
{
    /// <summary>
    /// The J1939 manager below a CAN bus (of the type ParameterHelper.J1939ManagerModuleType).
    /// </summary>
    public static class J1939Manager
    {
        /// <summary>No file gives its id: chosen here.</summary>
        public const string DeviceId = "0000 0001";

        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, ParameterHelper.J1939ManagerModuleType, DeviceId));
    }
}
