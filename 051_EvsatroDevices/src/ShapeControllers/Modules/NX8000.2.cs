namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DevicesBase;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Utilities;

    /// <summary>
    /// Represents the NX8000 module.
    /// It is a 30 W 24 Vdc Power Supply Module of Nexto family.
    /// </summary>
    public class NX8000 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification.
        /// </summary>
        public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 8000";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX8000"/> class.
        /// </summary>
        public NX8000()
            : base(new[] { 48000 }, "NX8000", "30 W 24 Vdc Power Supply Module", 2, DeviceCategories.NextoFamilyId)
        {
        }

        /// <inheritdoc/>
        public sealed override string DeviceId
        {
            // The getter always returns DeviceIdentificationId, so every NX8000 reports the same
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
                // NX8000Data for saved configurations to match.
                return typeof(NX8000Data);
            }
        }
    }
}
