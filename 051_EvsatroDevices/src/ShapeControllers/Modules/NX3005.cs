namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using NextoSet;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NX3005
    /// </summary>
    public class NX3005 : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification without vendor id
        /// </summary>
        public const string TargetIdentificationId = "160E A005";

        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 3005";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3005"/> class.
        /// </summary>
        public NX3005()
            : base(
                new int[] { 43000, 48000 },
                "NX3005",
                "412Mhz CPU, 256 Mb FLASH, 64 Mb RAM, 1 Ethernet, 1 Serial Channel, PSU 15W",
                DeviceCategories.NextoFamilyId,
                2)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // The id is the vendor id plus " 3005". NX3003 carries the same description text,
                // so the ids are what separate the two.
                return DeviceIdentificationId;
            }
        }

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
                // The value is non-empty, so IsCpu can list this CPU when the Nexto family is
                // requested.
                return TargetIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // Pairs this CPU with NX3005Data.
            get { return typeof(NX3005Data); }
        }
    }
}
