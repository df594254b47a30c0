using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NJ6100 Shape Controller
    /// </summary>
    public class NJ6100 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NJ6100 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} NJ6100";

        /// <summary>
        /// Initializes a new instance of the <see cref="NJ6100"/> class.
        /// </summary>
        public NJ6100() : base(new[] { 41220 }, "NJ6100", "4 AO Voltage/Current Module 16 Bits", 1, DeviceCategories.JetFamilyId)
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
                // The id is built once, at type initialisation, from the vendor id. The prefix is
                // always the vendor id, with no IsVeltebex substitution. Sealed, so subclasses
                // cannot report another id.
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
                // This returns a Type, not an instance. It must stay paired with NJ6100Data.
                return typeof(DeviceData.Modules.NJ6100Data);
            }
        }
    }
}
