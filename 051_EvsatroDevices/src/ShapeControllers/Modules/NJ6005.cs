namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NJ6005
    /// </summary>
    public class NJ6005 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6005";

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6005"/> class.
        /// </summary>
        public NJ6005()
            : base(new int[] { 41210 }, "NJ6005", "6 AI / 4 AO Voltage/Current Mixed Module 12 Bits", 1, DeviceCategories.JetFamilyId)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // The id is the vendor id plus " NJ6005". Unlike the NX CPUs, the "NJ" letters
                // stay in the id.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // Base category 41210 is shared with the other analog modules NJ6001, NJ6011 and
            // NJ6101.
            get { return typeof(NJ6005Data); }
        }
    }
}
