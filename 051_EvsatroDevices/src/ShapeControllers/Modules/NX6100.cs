using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX6100 Shape Controller
    /// </summary>
    public class NX6100 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX6100 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 6100";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX6100"/> class.
        /// </summary>
        public NX6100() : base(new[] { 41220 }, "NX6100", "4 AO Voltage/Current Module 16 Bits", 1, DeviceCategories.NextoFamilyId)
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
                // The prefix is "00CE" under IsVeltebex, otherwise the vendor id. It is fixed when
                // the type initialises, so later option changes have no effect.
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
                // This returns a Type, not an instance. It must stay paired with NX6100Data.
                return typeof(DeviceData.Modules.NX6100Data);
            }
        }
    }
}
