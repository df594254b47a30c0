namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using NextoSet;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NX3035
    /// </summary>
    public class NX3035 : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification without vendor id
        /// </summary>
        public const string TargetIdentificationId = "160E A035";

        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 3035";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3035"/> class.
        /// </summary>
        public NX3035()
            : base(
                "NX3035",
                "333Mhz CPU, 512 Mb FLASH, 512 Mb RAM, 6 Ethernet, 1 Serial Channels with Redundancy Capability",
                DeviceCategories.NextoFamilyId,
                4)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // The id is the vendor id plus " 3035". NX3035R uses " 3035R", so the device id is
                // what tells the two apart.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the default profile to be activated on a target discovery or when a target is dragged in.
        /// </summary>
        public override string DefaultProfile => "Process";

        /// <summary>
        /// Gets the x3 digit target identification for the catalogue item.
        /// </summary>
        /// <value>
        /// The target identification.
        /// </value>
        public sealed override string TargetId
        {
            get
            {
                // Shares "160E A035" with NX3035R, so code keyed on TargetId alone cannot
                // distinguish the two.
                return TargetIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // Pairs this CPU with NX3035Data.
            get { return typeof(NX3035Data); }
        }
    }
}
