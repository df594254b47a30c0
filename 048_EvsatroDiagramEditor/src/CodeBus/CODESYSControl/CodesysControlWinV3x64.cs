using CodeObject;
using Evsatro.Devices.Configurations.Helpers;

namespace CodeBus.CODESYSControl
{
    /// <summary>
    /// The soft controller for 64-bit Windows, a target of its own (of the target type DeviceHelper.TargetType).
    /// </summary>
    public static class CodesysControlWinV3x64
    {
        /// <summary>No file gives its id: chosen here.</summary>
        public const string DeviceId = "0000 1001";

        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, DeviceHelper.TargetType, DeviceId));
    }
}
