using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX2800 Shape Controller
    /// </summary>
    public class NX2800 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX2800 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 2800";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX2800"/> class.
        /// </summary>
        public NX2800() : base(new[] { 41120 }, "NX2800", "4 DO Safe Module", 1, DeviceCategories.NextoFamilyId)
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
                // the type initialises.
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
                // ShowInProductLibrary reads AllowCreateNX5110Project on each access, so this
                // module is listed only while that option is on. The type returned must stay
                // paired with NX2800Data.
                return typeof(DeviceData.Modules.NX2800Data);
            }
        }

        /// <summary>
        /// Gets the value that determines if the device should be shown on the Product Library.
        /// </summary>
        public override bool ShowInProductLibrary => ConfigurationOptions.AllowCreateNX5110Project.Value;
    }
}
