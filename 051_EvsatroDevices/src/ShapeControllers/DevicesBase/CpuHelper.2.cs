namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    using System;
    using _3S.ElreVia.Core.Device;

    /// <summary>
    /// Helper class for Cpu modules.
    /// </summary>
    public static class CpuHelper
    {
        /// <summary>
        /// Checks if Cpu of some family can be updated to another plc type.
        /// </summary>
        /// <param name="originCpuBase">Origin Cpu.</param>
        /// <param name="destinyPlcIdentification">The device identification.</param>
        /// <returns>True if Cpu can be updated to new plc type, otherwise false.</returns>
        public static bool CanUpdateToPlc(ICpuBase originCpuBase, IDeviceIdentification destinyPlcIdentification)
        {
            // A CPU that has no family can never be updated, because the check further down needs
            // the origin's family to compare against.
            var cpuHasFamily = originCpuBase as IHasFamily;

            // 4096 is the PLC device type.
            if (cpuHasFamily != null && destinyPlcIdentification != null && destinyPlcIdentification.Type == 4096)
            {
                // The target id is mapped to a catalogue CPU id so that the destination's family
                // can be read.
                string destinyPlcId = CoDeSysDeviceHelper.GetCpuIdByTargetId(destinyPlcIdentification.Id);
                var destinyPlcObject = DeviceBuilder.FindDeviceById(destinyPlcId);
                var destinyPlcHasFamily = destinyPlcObject as IHasFamily;

                // A destination with no family takes Guid.Empty. It then matches only an origin
                // whose family is also Guid.Empty.
                var destinyPlcFamily = destinyPlcHasFamily == null ? Guid.Empty : destinyPlcHasFamily.Family;
                bool sameFamily = destinyPlcFamily == cpuHasFamily.Family;
                // Modbus heads have their own update rule in ModbusTcpHeadHelper, so a switch is
                // refused here if either side is one.
                bool someModbusCpu = originCpuBase is IModbusTcpHeadBase || destinyPlcObject is IModbusTcpHeadBase;
                return sameFamily && !someModbusCpu;
            }

            return false;
        }
    }
}
