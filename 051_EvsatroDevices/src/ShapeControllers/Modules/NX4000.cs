using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX4000 Shape Controller
    /// </summary>
    public class NX4000 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the 4000 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 4000";

        /// <summary>
        /// The module slots.
        /// </summary>
        public const int ModuleSlots = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="NX4000"/> class.
        /// </summary>
        public NX4000() : base(new[] { 44000 }, "NX4000", "Bus Expansion Module", ModuleSlots, DeviceCategories.NextoFamilyId)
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
                // The prefix is "00CE" under IsVeltebex. This module derives from ModuleBase, not
                // CpuModule, even though its file sits with the CPUs. Its slot count comes from
                // the public ModuleSlots constant.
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
                // This returns a Type, not an instance. It must stay paired with NX4000Data.
                return typeof(DeviceData.Modules.NX4000Data);
            }
        }
    }
}
