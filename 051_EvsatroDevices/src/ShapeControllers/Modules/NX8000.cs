using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX8000 Shape Controller
    /// </summary>
    public class NX8000 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the 8000 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 8000";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX8000"/> class.
        /// </summary>
        public NX8000() : base(new[] { 48000 }, "NX8000", "30 W 24 Vdc Power Supply Module", 2, DeviceCategories.NextoFamilyId)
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
                // type initialisation. This module takes two slots.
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
                // This returns a Type, not an instance. It must stay paired with NX8000Data.
                return typeof(DeviceData.Modules.NX8000Data);
            }
        }
    }
}
