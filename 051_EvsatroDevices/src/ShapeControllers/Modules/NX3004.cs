using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX3004 Shape Controller
    /// </summary>
    public class NX3004 : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The target identificationId for this specific device.
        /// </summary>
        public const string TargetIdentificationId = "160E A004";

        /// <summary>
        /// Identifier for the 3004 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 3004";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3004"/> class.
        /// </summary>
        public NX3004() : base(new[] { 43000, 48000 }, "NX3004", "412Mhz CPU, 256 Mb FLASH, 64 Mb RAM, 1 Ethernet, 1 Serial Channel, PSU 15W", DeviceCategories.NextoFamilyId, 2)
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
                // The id is fixed at type initialisation from the vendor id, with no IsVeltebex
                // branch. This CPU is built with two categories, 43000 and 48000, rather than the
                // CpuModule default of 43000 alone.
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
                // CpuHelper.CanUpdateToPlc reads this target id. It is not the OPC server id
                // tested there, so updates follow the same-family rule.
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
                // This returns the type itself, not an instance, and must match NX3004Data.
                return typeof(DeviceData.Modules.NX3004Data);
            }
        }
    }
}
