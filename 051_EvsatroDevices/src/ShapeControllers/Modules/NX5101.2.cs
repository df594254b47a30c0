/*
 * Describes the NX5101 MODBUS TCP head as a CPU module with a fixed TargetId and a vendor-prefixed
 * DeviceId. Through IProjectUpdateConstraints and IModbusTcpHeadBase, it hands the
 * profile-availability check and the update-to-PLC check to ModbusTcpHeadHelper instead of using
 * the CpuModule behaviour.
 */
using System;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.ShapeControllers.Modules.CPUs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// CPU module for Modebus TCP
    /// </summary>
    public class NX5101 : CpuModule, IProjectUpdateConstraints, IModbusTcpHeadBase
    {
        /// <summary>
        /// WizardOptions treats this target string as a fieldbus head, so changing it affects
        /// IsSelectedTargetFieldbusHead.
        /// </summary>
        public const string TargetIdentificationId = "160E A101";

        public NX5101()
            :base(new[] { 43000, 48000 }, "NX5101", "MODBUS TCP Head with I/O", DeviceCategories.NextoFamilyId, 2)
        {
        }
        public static readonly string DeviceIdentificationId = String.Concat(ProductOEMCustomization.VendorId, " 5101");

        public sealed override string DeviceId
        {
            get { return DeviceIdentificationId; }
        }

        public sealed override string TargetId
        {
            get { return TargetIdentificationId; }
        }

        public override Type DeviceDataType
        {
            get { return typeof(NX5101Data); }
        }

        /// <summary>
        /// The decision rests wholly on the profile name; this CPU's own state is not consulted.
        /// </summary>
        public override bool IsProfileAvailableForCpu(string profileName)
        {
            return ModbusTcpHeadHelper.IsProfileAvailableForCpu(profileName);
        }


        /// <summary>
        /// The answer depends only on the given identification, as judged by ModbusTcpHeadHelper.
        /// </summary>
        public override bool CanUpdateToPlc(IDeviceIdentification deviceIdentification)
        {
            return ModbusTcpHeadHelper.CanUpdateModbusHeadToPlc(deviceIdentification);
        }

    }
}
