using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX1001 Shape Controller
    /// </summary>
    public class NX1001 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX1001 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 1001";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX1001"/> class.
        /// </summary>
        public NX1001() : base(new[] { 41110 }, "NX1001", "24 Vdc 16 DI Module", 1, DeviceCategories.NextoFamilyId)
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
                // type initialisation, so later option changes have no effect.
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
                // This returns a Type, not an instance. It must stay paired with NX1001Data.
                return typeof(DeviceData.Modules.NX1001Data);
            }
        }
    }
}
