/*
 * Describes the NX3008 CPU in the NextoFamilyId category with two identities: a fixed TargetId
 * constant and a DeviceId built from the OEM vendor id. Both are sealed, and NX3008Data is its
 * data type.
 */
using System;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    public class NX3008 : CpuModule
    {
        /// <summary>
        /// Unlike DeviceId, this value has no vendor prefix, so it stays the same under every OEM
        /// customization.
        /// </summary>
        public const string TargetIdentificationId = "160E A008";

        public NX3008()
            : base(new[] { 43000, 48000 }, "NX3008", "1Ghz CPU, 16 Gb eMMC, 512 Mb RAM, 3 Ethernet, 1 Serial Channel, PSU 15W, CANopen M. and Web Pages", DeviceCategories.NextoFamilyId, 2)
        {

        }
        /// <summary>
        /// The suffix is " 3008" without the NX letters, so the id differs from the device name
        /// passed to the base.
        /// </summary>
        public static readonly string DeviceIdentificationId = String.Concat(ProductOEMCustomization.VendorId, " 3008");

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
            get { return typeof(NX3008Data); }
        }
    }
}
