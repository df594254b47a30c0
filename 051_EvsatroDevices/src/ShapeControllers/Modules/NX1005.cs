using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX1005 Shape Controller
    /// </summary>
    public class NX1005 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX1005 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 1005";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX1005"/> class.
        /// </summary>
        public NX1005() : base(new[] { 41110 }, "NX1005", Strings.NX1005_Description, 1, DeviceCategories.NextoFamilyId)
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
                // The prefix is "00CE" under IsVeltebex, otherwise the vendor id, fixed at type
                // initialisation. The description is read from resources, so it can vary with
                // culture.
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
                // NX1005Data.
                return typeof(DeviceData.Modules.NX1005Data);
            }
        }
    }
}
