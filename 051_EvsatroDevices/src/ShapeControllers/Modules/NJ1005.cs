namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NJ1005
    /// </summary>
    public class NJ1005 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ1005";

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ1005"/> class.
        /// </summary>
        public NJ1005()
            : base(new int[] { 41110 }, "NJ1005", "24 Vdc 8 DO Transistor / 8 DI Mixed Module", 1, DeviceCategories.JetFamilyId)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // The id is the vendor id plus " NJ1005". Unlike the NX CPUs, the "NJ" letters
                // stay in the id.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data.
        /// </summary>
        public override Type DeviceDataType
        {
            // Base category 41110 is shared with NJ1001; NJ2001 uses 41120 and the analog modules
            // use 41210.
            get { return typeof(NJ1005Data); }
        }
    }
}
