using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX2025 Shape Controller
    /// </summary>
    public class NX2025 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX2025 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = "074B 2025";

        /// <summary>
        /// The slot number for this specific module.
        /// </summary>
        private const int Slots = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="NX2025"/> class.
        /// </summary>
        public NX2025() : base(new[] { 41120 }, "NX2025", "8 DO Monitored Module", Slots, DeviceCategories.NextoFamilyId)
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
                // This returns a Type, not an instance. It must stay paired with NX2025Data.
                return typeof(DeviceData.Modules.NX2025Data);
            }
        }
    }
}
