/*
 * Describes the NX3035 CPU in the NextoFamilyId category. It has a fixed TargetId, a DeviceId
 * prefixed with the OEM vendor id, and NX3035Data as its data type. Its constructor uses the base
 * overload that takes no category array.
 */
using System;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    public class NX3035 : CpuModule
    {
        /// <summary>
        /// NX3035R reuses this same target string, so TargetId alone does not tell the two CPUs
        /// apart; DeviceId does.
        /// </summary>
        public const string TargetIdentificationId = "160E A035";
        public static readonly string DeviceIdentificationId = String.Concat(ProductOEMCustomization.VendorId, " 3035");

        public NX3035()
            : base("NX3035", "333Mhz CPU, 512 Mb FLASH, 512 Mb RAM, 6 Ethernet, 1 Serial Channels with Redundancy Capability", DeviceCategories.NextoFamilyId, 4)
        {
        }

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
            get { return typeof(NX3035Data); }
        }
    }
}
