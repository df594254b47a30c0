using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX5000 Shape Controller
    /// </summary>
    public class NX5000 : ModuleBase, INX5000, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the 5000 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 5000";

        /// <summary>
        /// The rack slots for this specific module.
        /// </summary>
        public const int RackSlots = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5000"/> class.
        /// </summary>
        public NX5000() : base(new[] { 45000 }, "NX5000", "Ethernet Module", 2, DeviceCategories.NextoFamilyId)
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
                // The constructor passes the literal 2 as its slot count. RackSlots is a separate
                // constant with the same value, so editing one does not change the other. The
                // prefix is "00CE" under IsVeltebex.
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
                // This returns a Type, not an instance. It must stay paired with NX5000Data.
                return typeof(DeviceData.Modules.NX5000Data);
            }
        }
    }
}
