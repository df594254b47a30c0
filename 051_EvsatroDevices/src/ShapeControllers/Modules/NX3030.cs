using System.Diagnostics.CodeAnalysis;
using NextoSet;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX3030 Shape Controller
    /// </summary>
    public class NX3030 : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The target identificationId for this specific device.
        /// </summary>
        public const string TargetIdentificationId = "1026 A030";

        /// <summary>
        /// Identifier for the 3030 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 3030";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3030"/> class.
        /// </summary>
        public NX3030() : base("NX3030", "333Mhz CPU, 512 Mb FLASH, 512 Mb RAM, 2 Ethernet, 2 Serial Channels with Redundancy Capability", DeviceCategories.NextoFamilyId, 2)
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
                // CpuHelper reads this target id; it is not the OPC server id. Further below, this
                // class ORs SupportRedundancy into the base CheckOuterUpdates flag, keeping both,
                // and reports that redundancy needs an additional module.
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
                // This returns a Type, not an instance. It must stay paired with NX3030Data.
                return typeof(DeviceData.Modules.NX3030Data);
            }
        }

        /// <summary>
        /// Gets the target CPU features.
        /// </summary>
        /// <value>
        /// The target CPU features.
        /// </value>
        public override TargetCpuFeatures TargetCpuFeatures => base.TargetCpuFeatures | TargetCpuFeatures.SupportRedundancy;

        /// <summary>
        /// Gets a value indicating whether [redundancy require additional module].
        /// </summary>
        public override bool RedundancyRequireAdditionalModule => true;
    }
}
