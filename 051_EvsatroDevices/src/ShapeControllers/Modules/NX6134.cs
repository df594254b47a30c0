using System;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// NX6134 Shape Controller
    /// </summary>
    public class NX6134 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// Identifier for the NX6134 Device.
        /// </summary>
        public static readonly string DeviceIdentificationId = "074B 6134";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX6134"/> class.
        /// </summary>
        public NX6134() : base(new[] { 41220 }, "NX6134", "4 AO Current Module with HART", 1, DeviceCategories.NextoFamilyId)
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
                // changes it. Sealed, so subclasses keep it.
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
                // NX6134Data.
                return typeof(DeviceData.Modules.NX6134Data);
            }
        }
    }
}
