using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX5002 Shape Controller
    /// </summary>
    public class NX5002 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the 5002 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 5002";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5002"/> class.
        /// </summary>
        public NX5002() : base(new[] { 45000 }, "NX5002", "Serial Communication Module", 2, DeviceCategories.NextoFamilyId)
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
                // type initialisation. This module shares category 45000 with NX5000.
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
                // This returns a Type, not an instance. It must stay paired with NX5002Data.
                return typeof(DeviceData.Modules.NX5002Data);
            }
        }
    }
}
