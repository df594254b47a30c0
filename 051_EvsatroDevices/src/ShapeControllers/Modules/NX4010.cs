using Evsatro.Devices.ShapeControllers.Cables;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX4010 Shape Controller
    /// </summary>
    public class NX4010 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the 4010 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{(ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId)} 4010";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX4010"/> class.
        /// </summary>
        public NX4010() : base(new[] { 44000 }, "NX4010", "Redundancy Link Module", 2, DeviceCategories.NextoFamilyId)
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
                // This returns the type itself, not an instance. It must stay paired with
                // NX4010Data.
                return typeof(DeviceData.Modules.NX4010Data);
            }
        }

        /// <summary>
        /// Determines whether this instance can connectTo the specified cable.
        /// </summary>
        /// <param name="cableBase">The cable.</param>
        /// <returns>
        ///  <c>true</c> if this instance can connectTo the specified cable; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConnectTo(CableBase cableBase)
        {
            // Only an AL2317, or a subclass of it, is accepted. A null cable gives false, because
            // "is" is false for null.
            return cableBase is AL2317;
        }
    }
}
