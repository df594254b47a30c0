namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NJ6011
    /// </summary>
    public class NJ6011 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6011";

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6011"/> class.
        /// </summary>
        public NJ6011()
            : base(new int[] { 41210 }, "NJ6011", "4 AI Thermocouple Module", 1, DeviceCategories.JetFamilyId)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // The id is the vendor id plus " NJ6011". Unlike the NX CPUs, the "NJ" letters
                // stay in the id.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // Base category 41210 is shared with the other analog modules NJ6001, NJ6005 and
            // NJ6101.
            get { return typeof(NJ6011Data); }
        }
    }
}
