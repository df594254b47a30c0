using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX3010 Shape Controller
    /// </summary>
    public class NX3010 : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The target identificationId for this specific device.
        /// </summary>
        public const string TargetIdentificationId = "1026 A010";

        /// <summary>
        /// Identifier for the 3010 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 3010";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3010"/> class.
        /// </summary>
        public NX3010() : base("NX3010", "333Mhz CPU, 256 Mb FLASH, 128 Mb RAM, 1 Ethernet, 2 Serial Channels", DeviceCategories.NextoFamilyId, 2)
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
                // The prefix is "00CE" under IsVeltebex, otherwise the vendor id. It is fixed at
                // type initialisation. The short constructor gives this CPU the default category
                // 43000.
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
                // CpuHelper.CanUpdateToPlc reads this target id. It is not the OPC server id, so
                // updates need a destination of the same family.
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
                // This returns a Type, not an instance. It must stay paired with NX3010Data.
                return typeof(DeviceData.Modules.NX3010Data);
            }
        }
    }
}
