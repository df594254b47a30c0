namespace Evsatro.Devices.ShapeControllers.Modules.CPUs
{
    using System;
    using System.Linq;
    using _3S.ElreVia.Core.Device;
    using CodeBase.Customization.Oem;
    using DevicesBase;

    /// <summary>
    /// Represents a helper class to modbus tcp head devices.
    /// </summary>
    public static class ModbusTcpHeadHelper
    {
        /// <summary>
        /// Checks if given profile is available for controller device.
        /// </summary>
        /// <param name="profileName">The profile name.</param>
        /// <returns>True if it is compatible, otherwise false.</returns>
        public static bool IsProfileAvailableForCpu(string profileName)
        {
            // The match is exact and case-sensitive against the machine profile list, so a null or
            // differently cased name returns false.
            var availableProfiles = Profiles.MachineProfiles;
            return availableProfiles.Contains(profileName);
        }

        /// <summary>
        /// Checks if modbus head can be updated to another plc type.
        /// </summary>
        /// <param name="deviceIdentification">The device identification.</param>
        /// <returns>True if modbus head can be updated to new plc type, otherwise false.</returns>
        public static bool CanUpdateModbusHeadToPlc(IDeviceIdentification deviceIdentification)
        {
            // 4096 is the PLC device type.
            var isDevicePlcType = deviceIdentification.Type == 4096;

            // Any identification that is not of the PLC type is refused before a lookup is
            // attempted.
            if (isDevicePlcType)
            {
                // The target id is mapped to this program's CPU id so that the catalogue entry can
                // be found.
                string cpuIdForTargetId = CoDeSysDeviceHelper.GetCpuIdByTargetId(deviceIdentification.Id);
                var device = DeviceBuilder.FindDeviceById(cpuIdForTargetId);

                // The result is true only when the destination CPU is itself a Modbus TCP head. If
                // no device is found, the result is false.
                return device is IModbusTcpHeadBase;
            }

            return false;
        }
    }
}
