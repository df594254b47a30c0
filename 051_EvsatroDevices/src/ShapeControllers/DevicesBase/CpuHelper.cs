using _3S.ElreVia.Core.Device;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Helper for CPUs.
    /// </summary>
    public static class CpuHelper
    {
        /// <summary>
        /// Determines whether [the device identificationId] can update to the PLC.
        /// </summary>
        /// <param name="originCpuBase">The origin CPU.</param>
        /// <param name="destinyPlcIdentification">The destiny PLC.</param>
        /// <returns>
        /// <c>true</c> if [it is possible update to PLC] [the specified device identification]; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanUpdateToPlc(ICpuBase originCpuBase, IDeviceIdentification destinyPlcIdentification)
        {
            // The origin must not be null. Its TargetId is read without a null check.
            bool originIsOpcServer = originCpuBase.TargetId == "160E A035";
            bool destinyIsOpcServer = destinyPlcIdentification?.Id == "160E A035";

            // An OPC server target can update only to another OPC server, and the other way round.
            // So a mismatch returns false before any family check.
            if (originIsOpcServer || destinyIsOpcServer)
            {
                return originIsOpcServer && destinyIsOpcServer;
            }

            // All other cases need an origin with a family, a non-null identification, and device
            // type 4096. Anything else gives false.
            if (originCpuBase is IHasFamily originCpuHasFamily && destinyPlcIdentification != null && destinyPlcIdentification.Type == 4096)
            {
                DeviceBase destinyCpu = DeviceBuilder.FindDeviceById(CoDeSysDeviceHelper.GetCpuIdByTargetId(destinyPlcIdentification.Id, false));
                // A destination that does not resolve, or has no family, maps to Guid.Empty. It
                // then matches only an origin whose family is also Guid.Empty.
                bool fromTargetIsPlc = ((destinyCpu as IHasFamily)?.Family ?? System.Guid.Empty) == originCpuHasFamily.Family;
                // A Modbus TCP head on either side rules out the update, even within the same
                // family.
                bool modbusTcpHeadIsInvolved = originCpuBase is IModbusTcpHeadBase || destinyCpu is IModbusTcpHeadBase;
                return fromTargetIsPlc && !modbusTcpHeadIsInvolved;
            }
            else
            {
                return false;
            }
        }
    }
}
