namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DevicesBase;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Utilities;

    /// <summary>
    /// Represents the NX4010 module.
    /// It is a Redundancy Link Module.
    /// </summary>
    public class NX4010 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification.
        /// </summary>
        public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 4010";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX4010"/> class.
        /// </summary>
        public NX4010()
            : base(new[] { 44000 }, "NX4010", "Redundancy Link Module", 2, DeviceCategories.NextoFamilyId)
        {
        }

        /// <inheritdoc/>
        public sealed override string DeviceId
        {
            // The getter always returns DeviceIdentificationId, whatever was last assigned, so
            // every NX4010 reports the same id for the active OEM.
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
                // NX4010Data for saved configurations to match.
                return typeof(NX4010Data);
            }
        }
    }
}
