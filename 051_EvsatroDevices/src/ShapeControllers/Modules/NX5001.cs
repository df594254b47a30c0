using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX5001 Shape Controller
    /// </summary>
    public class NX5001 : ModuleBase, INX5001, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the 5001 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 5001";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5001"/> class.
        /// </summary>
        public NX5001() : base(new[] { 32 }, "NX5001", "PROFIBUS DP Master", 2, DeviceCategories.NextoFamilyId)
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
                // This returns a Type, not an instance. It must stay paired with NX5001Data.
                return typeof(DeviceData.Modules.NX5001Data);
            }
        }

        /// <summary>
        /// The part of the device identification that every NX5001 version carries.
        /// </summary>
        public const string ModuleTypeSubstring = "5001";

        /// <summary>
        /// A buffer of the project devices whose identification contains the text; the device
        /// manager keeps it current.
        /// </summary>
        public static _3S.ElreVia.DeviceObject.IDeviceManagerBuffer IDeviceManagerBufferForModuleType(string moduleTypeSubstring)
        {
            return AP.Deps.DeviceManager.CreateDeviceBuffer(info => info.IsDevice
                && info.Object is _3S.ElreVia.DeviceObject.IDeviceObject device
                && device.DeviceIdentification.Id.Contains(moduleTypeSubstring));
        }
    }
}
