using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX1800 Shape Controller
    /// </summary>
    public class NX1800 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX1800 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 1800";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX1800"/> class.
        /// </summary>
        public NX1800() : base(new[] { 41110 }, "NX1800", Strings.NX1800_Description, 1, DeviceCategories.NextoFamilyId)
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
                // type initialisation. The description comes from the resources, so it follows the
                // UI culture.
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
                // ShowInProductLibrary reads AllowCreateNX5110Project on every access, so this
                // module is listed only while that option is on.
                return typeof(DeviceData.Modules.NX1800Data);
            }
        }

        /// <summary>
        /// Gets the value that determines if the device should be shown on the Product Library.
        /// </summary>
        public override bool ShowInProductLibrary => ConfigurationOptions.AllowCreateNX5110Project.Value;
    }
}
