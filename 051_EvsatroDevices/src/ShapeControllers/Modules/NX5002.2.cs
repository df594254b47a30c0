namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DevicesBase;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Utilities;

    /// <summary>
    /// Represents the NX5002 module.
    /// It is a Serial Communication Module of Nexto family.
    /// </summary>
    public class NX5002 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification.
        /// </summary>
        public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 5002";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5002"/> class.
        /// </summary>
        public NX5002()
            : base(new[] { 45000 }, "NX5002", "Serial Communication Module", 2, DeviceCategories.NextoFamilyId)
        {
        }

        /// <inheritdoc/>
        public sealed override string DeviceId
        {
            // The getter always returns DeviceIdentificationId, so every NX5002 reports the same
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
                // NX5002Data for saved configurations to match.
                return typeof(NX5002Data);
            }
        }
    }
}
