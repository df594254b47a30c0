using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX6010 Shape Controller
    /// </summary>
    public class NX6010 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX6010 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 6010";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX6010"/> class.
        /// </summary>
        public NX6010() : base(new[] { 41210 }, "NX6010", "8 AI Thermocouple Module", 1, DeviceCategories.NextoFamilyId)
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
                // The id is built once, when the type is first initialised, from the vendor id,
                // with no IsVeltebex substitution. Sealed, so subclasses keep this id.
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
                // NX6010Data.
                return typeof(DeviceData.Modules.NX6010Data);
            }
        }
    }
}
