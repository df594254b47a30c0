using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX2020 Shape Controller
    /// </summary>
    public class NX2020 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX2020 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 2020";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX2020"/> class.
        /// </summary>
        public NX2020() : base(new[] { 41120 }, "NX2020", "16 DO Relay Module", 2, DeviceCategories.NextoFamilyId)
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
                // type initialisation. Unlike the other I/O modules, this one takes two slots.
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
                // This returns a Type, not an instance. It must stay paired with NX2020Data.
                return typeof(DeviceData.Modules.NX2020Data);
            }
        }
    }
}
