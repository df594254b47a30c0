namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NJ6101
    /// </summary>
    public class NJ6101 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6101";

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6101"/> class.
        /// </summary>
        public NJ6101()
            : base(new int[] { 41210 }, "NJ6101", "4 AO Voltage/Current Module 12 Bits", 1, DeviceCategories.JetFamilyId)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // The id is the vendor id plus " NJ6101". Unlike the NX CPUs, the "NJ" letters
                // stay in the id.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // Base category 41210 is shared with NJ6001, NJ6005 and NJ6011, while the digital
            // modules use 41110 or 41120.
            get { return typeof(NJ6101Data); }
        }
    }
}
