namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NJ2001
    /// </summary>
    public class NJ2001 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ2001";

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ2001"/> class.
        /// </summary>
        public NJ2001()
            : base(new int[] { 41120 }, "NJ2001", "24 Vdc 16 DO Transistor Module", 1, DeviceCategories.JetFamilyId)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // The id is the vendor id plus " NJ2001". Unlike the NX CPUs, the "NJ" letters
                // stay in the id.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // Base category 41120 is used by no other shown module; the other digital modules use
            // 41110.
            get { return typeof(NJ2001Data); }
        }
    }
}
