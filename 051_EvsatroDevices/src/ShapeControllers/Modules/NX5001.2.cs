namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DevicesBase;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Utilities;

    /// <summary>
    /// Represents the NX5001 module.
    /// It is a PROFIBUS DP Master Module of Nexto family.
    /// </summary>
    public class NX5001 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification.
        /// </summary>
        public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 5001";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5001"/> class.
        /// </summary>
        public NX5001()
            : base(new[] { 32 }, "NX5001", "PROFIBUS DP Master", 2, DeviceCategories.NextoFamilyId)
        {
        }

        /// <inheritdoc/>
        public sealed override string DeviceId
        {
            // The getter always returns DeviceIdentificationId, so every NX5001 reports the same
            // id for the active OEM.
            get
            {
                return DeviceIdentificationId;
            }

            // An assigned value is passed to the base only; it never changes what this getter
            // returns.
            set
            {
                base.DeviceId = value;
            }
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                // Callers use this type to build the module's stored data, so it must stay
                // NX5001Data for saved configurations to match.
                return typeof(NX5001Data);
            }
        }
    }
}
