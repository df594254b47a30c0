using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX5110 Shape Controller
    /// </summary>
#pragma warning disable SA1203 // Constants must appear before fields
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
#pragma warning restore SA1203 // Constants must appear before fields
    public class NX5110 : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The target identificationId for this specific device.
        /// </summary>
        public const string TargetIdentificationId = "160E A110";

        /// <summary>
        /// Identifier for the 5110 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 5110";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5110"/> class.
        /// </summary>
        public NX5110() : base("NX5110", "PROFIBUS DP Head", DeviceCategories.NextoFamilyId, 2)
        {
        }

        /// <summary>
        /// Gets the device identificationId.
        /// </summary>
        /// <value>
        /// The device identificationId.
        /// </value>
        public sealed override string DeviceId
        {
            get
            {
                // When IsVeltebex is set, the prefix is "00CE"; otherwise it is the vendor id. The
                // value is fixed when the type initialises, so a later change to the option has no
                // effect. The short constructor gives this CPU the default category 43000.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the target identificationId for this specific device.
        /// </summary>
        public sealed override string TargetId
        {
            get
            {
                // CpuHelper.CanUpdateToPlc compares this target id against the OPC server id. This
                // value is not that id, so the family rule applies.
                return TargetIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of data for this specific device.
        /// </summary>
        public override System.Type DeviceDataType
        {
            get
            {
                // This returns a Type, not an instance. It must stay paired with NX5110Data.
                return typeof(DeviceData.Modules.NX5110Data);
            }
        }
    }
}
