using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NJ6020 Shape Controller
    /// </summary>
    public class NJ6020 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NJ6020 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} NJ6020";

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6020"/> class.
        /// </summary>
        public NJ6020() : base(new[] { 41210 }, "NJ6020", "8 AI RTD Module", 1, DeviceCategories.JetFamilyId)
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
                // The id is fixed when the type is first initialised, using the vendor id as the
                // prefix with no IsVeltebex substitution. Sealed, so subclasses keep it.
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
                // NJ6020Data.
                return typeof(DeviceData.Modules.NJ6020Data);
            }
        }
    }
}
