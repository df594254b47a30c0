/*
 * Describes the NJ6101 module in the JetFamilyId category and links its identification string (OEM
 * vendor id plus " NJ6101") to NJ6101Data as its data type.
 */
using System;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    public class NJ6101 : ModuleBase
    {
        public NJ6101()
            : base(new[] { 41210 }, "NJ6101", "4 AO Voltage/Current Module 12 Bits", 1, DeviceCategories.JetFamilyId)
        {
        }
        /// <summary>
        /// Built once from ProductOEMCustomization.VendorId; the sealed DeviceId returns this value
        /// unchanged, and subclasses cannot change it.
        /// </summary>
        public static readonly string DeviceIdentificationId = String.Concat(ProductOEMCustomization.VendorId, " NJ6101");

        public sealed override string DeviceId
        {
            get { return DeviceIdentificationId; }
        }

        public override Type DeviceDataType
        {
            get { return typeof(NJ6101Data); }
        }
    }
}
