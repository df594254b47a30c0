namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using NextoSet;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object called NX3008
    /// </summary>
    public class NX3008 : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification without vendor id
        /// </summary>
        public const string TargetIdentificationId = "160E A008";

        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 3008";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3008"/> class.
        /// </summary>
        public NX3008()
            : base(
                new int[] { 43000, 48000 },
                "NX3008",
                "1Ghz CPU, 16 Gb eMMC, 512 Mb RAM, 3 Ethernet, 1 Serial Channel, PSU 15W, CANopen M. and Web Pages",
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
                // The id is the vendor id plus " 3008", computed once at type initialization. The
                // property is sealed, so subclasses keep it.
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
                // A non-empty TargetId lets VickieDeviceHelper.IsCpu include this CPU whenever its
                // family is requested.
                return TargetIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // Pairs this CPU with NX3008Data.
            get { return typeof(NX3008Data); }
        }
    }
}
