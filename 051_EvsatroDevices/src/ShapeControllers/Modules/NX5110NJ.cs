namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// <see cref="NX5110NJ"/> DD definition.
    /// </summary>
    public class NX5110NJ : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification without vendor id
        /// </summary>
        public const string TargetIdentificationId = "160E A110";

        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 5110NJ";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5110NJ"/> class.
        /// </summary>
        public NX5110NJ()
            : base(
                "NX5110NJ",
                "PROFIBUS DP Head",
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
                // When ProductOEMCustomization.IsVeltebex is set, the prefix is "00CE" instead of
                // the vendor id. The choice is made once at type initialization.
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
                // This value is non-empty, but VickieDeviceHelper.IsCpu excludes this type
                // explicitly. It therefore never appears in the CPU lists built by that helper.
                return TargetIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            get { return typeof(NX5110NJData); }
        }
    }
}
