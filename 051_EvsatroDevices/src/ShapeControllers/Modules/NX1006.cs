using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX1006 Shape Controller
    /// </summary>
    public class NX1006 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX1006 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = "074B 1006";

        /// <summary>
        /// The slot number for this specific module.
        /// </summary>
        private const int Slots = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="NX1006"/> class.
        /// </summary>
        public NX1006() : base(new[] { 41220 }, "NX1006", "8 DI Monitored Module", Slots, DeviceCategories.NextoFamilyId)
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
                // The id is a literal, not built from the vendor id, so OEM customisation never
                // changes it. The Slots constant gives a size of one slot.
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
                // This returns the type itself, not an instance. It must stay paired with
                // NX1006Data.
                return typeof(DeviceData.Modules.NX1006Data);
            }
        }
    }
}
