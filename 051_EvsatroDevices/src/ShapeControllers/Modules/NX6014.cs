using System;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX6014 Shape Controller
    /// </summary>
    public class NX6014 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX6014 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 6014";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX6014"/> class.
        /// </summary>
        public NX6014() : base(new[] { 41210 }, "NX6014", "8 AI Current Module with HART", 1, DeviceCategories.NextoFamilyId)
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
                // The id is built once from the vendor id, with no IsVeltebex substitution, so it
                // is the same for every OEM option. Sealed, so subclasses keep it.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of data for this specific device.
        /// </summary>
        public override Type DeviceDataType
        {
            get
            {
                // Type here is System.Type, through the using directive. It must stay paired with
                // NX6014Data.
                return typeof(DeviceData.Modules.NX6014Data);
            }
        }
    }
}
