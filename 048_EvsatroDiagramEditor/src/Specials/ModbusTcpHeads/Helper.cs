/*
 * Decides whether a project's PLC is a Modbus TCP head target acting as a fieldbus head, the gate
 * every other handler in this folder uses. A device counts as such a target when its
 * identification matches either of two fixed identifiers; a null identification never does.
 */
using System;

using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

using CodeBase;

using IMetaObjectStub = _3S.ElreVia.Core.Objects.IMetaObjectStub;
using IProject        = _3S.ElreVia.Core.IProject;
using Evsatro.DiagramEditor.Specials.FieldbusHeads;

namespace Evsatro.DiagramEditor.Specials.ModbusTcpHeads
{
    static class Helper
    {
        public static bool IsPlcNX5100(IDeviceIdentification deviceIdentification)
        {
            return DeviceHelper.IsMatch(deviceIdentification, "160E A100", "");
        }

        public static bool IsPlcNX5101(IDeviceIdentification deviceIdentification)
        {
            return DeviceHelper.IsMatch(deviceIdentification, "160E A101", "");
        }

        public static bool IsModbusTcpHeadTarget(
            IDeviceIdentification deviceIdentification)
        {
            if (deviceIdentification == null)
            {
                return false;
            }

            return    IsPlcNX5100(deviceIdentification)
                   || IsPlcNX5101(deviceIdentification);
        }

        /**
         * MULTI-TARGET.
         */
        [Obsolete("MULTI-TARGET.")]
        public static bool HasModbusTcpHeadTargetWorkingAsFieldbusHead(this int projectHandle)
        {
            // Returns true only for a matching target whose PLC stub FieldbusHeadsHelper does not
            // already report as a fieldbus head PLC; a non-matching or unidentified device gives
            // false.
            IMetaObjectStub plc = DeviceHelper.GetPlcDeviceStub(projectHandle);

            if (IsModbusTcpHeadTarget(DeviceHelper.GetDeviceIdentification(plc)))
            {
                if (FieldbusHeadsHelper.HasFieldbusHeadAsPlc(plc))
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        [Obsolete("MULTI-TARGET.")]
        public static bool HasModbusTcpHeadTargetWorkingAsFieldbusHead(this IProject project)
        {
            // A null project gives false without consulting any device; otherwise the handle
            // overload decides.
            if (project == null)
            {
                return false;
            }

            return Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(project.Handle);
        }
    }
}
