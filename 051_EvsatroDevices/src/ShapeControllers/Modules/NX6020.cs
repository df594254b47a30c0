using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX6020 Shape Controller
    /// </summary>
    public class NX6020 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX6020 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 6020";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX6020"/> class.
        /// </summary>
        public NX6020() : base(new[] { 41210 }, "NX6020", "8 AI RTD Module", 1, DeviceCategories.NextoFamilyId)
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
                // The id is fixed at type initialisation, using the vendor id as the prefix with
                // no IsVeltebex substitution. Sealed, so subclasses keep it.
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
                // NX6020Data.
                return typeof(DeviceData.Modules.NX6020Data);
            }
        }
    }
}
