using System;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX6104 Shape Controller
    /// </summary>
    public class NX6104 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX6104 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 6104";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX6104"/> class.
        /// </summary>
        public NX6104() : base(new[] { 41220 }, "NX6104", "4 AO Current Module with HART", 1, DeviceCategories.NextoFamilyId)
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
                // NX6104Data.
                return typeof(DeviceData.Modules.NX6104Data);
            }
        }
    }
}
