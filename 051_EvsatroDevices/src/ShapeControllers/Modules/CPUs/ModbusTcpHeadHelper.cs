using _3S.ElreVia.Core.Device;
using CodeBase.Customization;
using static CodeBase.Customization.Oem;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Modules.CPUs
{
    /// <summary>
    /// Helper for ModbusTcpHead.
    /// </summary>
    public static class ModbusTcpHeadHelper
    {
        /// <summary>
        /// Determines whether [the profile is available] [the specified profile name].
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        /// <returns>
        ///   <c>true</c> if [the profile is available] [the specified profile name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsProfileAvailableForCpu(string profileName)
        {
            // Only profiles of the Modbus TCP head kind pass. This mirrors CpuModule, whose
            // default check accepts only the Safety kind.
            return Oem.Profiles.IsProfileKind(profileName, ProjectProfileKinds.ModbusTcpHead);
        }

        /// <summary>
        /// Determines whether [the device identificationId] can update to the PLC.
        /// </summary>
        /// <param name="deviceIdentification">The device identificationId.</param>
        /// <returns>
        ///   <c>true</c> if [it is possible update to PLC] [the specified device identification]; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanUpdateModbusHeadToPlc(IDeviceIdentification deviceIdentification)
        {
            // The identification must not be null, because it is read without a check. The &&
            // stops the CPU lookup unless the type is 4096. An id with no known device gives
            // false, because "is" is false for null.
            return deviceIdentification.Type == 4096 && DeviceBuilder.FindDeviceById(CoDeSysDeviceHelper.GetCpuIdByTargetId(deviceIdentification.Id, false)) is IModbusTcpHeadBase;
        }
    }
}
