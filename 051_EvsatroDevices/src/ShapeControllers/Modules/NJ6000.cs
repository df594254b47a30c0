using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NJ6000 Shape Controller
    /// </summary>
    public class NJ6000 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NJ6000 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} NJ6000";

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6000"/> class.
        /// </summary>
        public NJ6000() : base(new[] { 41210 }, "NJ6000", "8 AI Voltage/Current Module 16 Bits", 1, DeviceCategories.JetFamilyId)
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
                // The id is built once, when the type is first initialised, from the vendor id.
                // The prefix is always the vendor id, with no IsVeltebex substitution. Sealed, so
                // subclasses keep this id.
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
                // This returns a Type, not an instance. It must stay paired with NJ6000Data.
                return typeof(DeviceData.Modules.NJ6000Data);
            }
        }
    }
}
