using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX2001 Module Controller
    /// </summary>
    public class NX2001 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX2001 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 2001";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX2001"/> class.
        /// </summary>
        public NX2001() : base(new[] { 41120 }, "NX2001", "24 Vdc 16 DO Transistor Module", 1, DeviceCategories.NextoFamilyId)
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
                // This returns a Type, not an instance. It must stay paired with NX2001Data.
                return typeof(DeviceData.Modules.NX2001Data);
            }
        }
    }
}
