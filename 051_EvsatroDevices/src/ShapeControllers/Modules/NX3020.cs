using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX3020 Shape Controller
    /// </summary>
    public class NX3020 : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The target identificationId for this specific device.
        /// </summary>
        public const string TargetIdentificationId = "1026 A020";

        /// <summary>
        /// Identifier for the 3020 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 3020";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3020"/> class.
        /// </summary>
        public NX3020() : base("NX3020", "333Mhz CPU, 512 Mb FLASH, 512 Mb RAM, 2 Ethernet, 2 Serial Channels", DeviceCategories.NextoFamilyId, 2)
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
                // This returns a Type, not an instance. It must stay paired with NX3020Data.
                return typeof(DeviceData.Modules.NX3020Data);
            }
        }
    }
}
