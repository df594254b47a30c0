/*
 * Describes the NJ6011 module in the JetFamilyId category and links its identification string (OEM
 * vendor id plus " NJ6011") to NJ6011Data as its data type.
 */
using System;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    public class NJ6011 : ModuleBase
    {
        public NJ6011()
            : base(new[] { 41210 }, "NJ6011", "4 AI Thermocouple Module", 1, DeviceCategories.JetFamilyId)
        {
        }
        /// <summary>
        /// Built once from ProductOEMCustomization.VendorId; the sealed DeviceId returns this same
        /// value, and subclasses cannot override it.
        /// </summary>
        public static readonly string DeviceIdentificationId = String.Concat(ProductOEMCustomization.VendorId, " NJ6011");

        public sealed override string DeviceId
        {
            get { return DeviceIdentificationId; }
        }

        public override Type DeviceDataType
        {
            get { return typeof(NJ6011Data); }
        }
    }
}
