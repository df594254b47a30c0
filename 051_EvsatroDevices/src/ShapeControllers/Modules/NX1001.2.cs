namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DevicesBase;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Utilities;

    /// <summary>
    /// Represents the NX1001 module.
    /// It is a 24 Vdc 16 DI Module of Nexto family.
    /// </summary>
    public class NX1001 : ModuleBase, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification.
        /// </summary>
        public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 1001";

        /// <summary>
        /// The name of the installation_guide_help_file.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private const string installationGuide = "Installation_Guide_NX1001.htm";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX1001"/> class.
        /// </summary>
        public NX1001()
            : base(new[] { 41110 }, "NX1001", "24 Vdc 16 DI Module", 1, DeviceCategories.NextoFamilyId)
        {
        }

        /// <inheritdoc/>
        public sealed override string DeviceId
        {
            // The getter always returns DeviceIdentificationId, so every NX1001 reports the same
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
                // NX1001Data for saved configurations to match.
                return typeof(NX1001Data);
            }
        }

        /// <inheritdoc/>
        public override bool HasHelp
        {
            get
            {
                // This must stay true while HelpFile points at a guide, because callers check it
                // before asking for the file.
                return true;
            }
        }

        /// <inheritdoc/>
        public override string HelpFile
        {
            get
            {
                // The path is the shared help folder followed by the file name, for example
                // InstallationGuideHelpPath + "Installation_Guide_NX1001.htm".
                return InstallationGuideHelpPath + NX1001.installationGuide;
            }
        }
    }
}
