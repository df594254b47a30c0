using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX3810 Shape Controller
    /// </summary>
    public class NX3810 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the 3810 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 3810";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3810"/> class.
        /// </summary>
        public NX3810() : base(new[] { 4098 }, "NX3810", "Safety CPU", 2, DeviceCategories.NextoFamilyId)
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
                // This is built as a ModuleBase, not a CpuModule, so it has none of CpuModule's
                // target id, profile or update members. The prefix is "00CE" under IsVeltebex.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of data for this specific device.
        /// </summary>
        public override System.Type DeviceDataType
        {
            get
            {
                // This returns the type itself, not an instance. It must stay paired with
                // NX3810Data.
                return typeof(DeviceData.Modules.NX3810Data);
            }
        }
    }
}
