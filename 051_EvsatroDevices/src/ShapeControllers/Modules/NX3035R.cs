namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using NextoSet;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NX3035R
    /// </summary>
    public class NX3035R : CpuModule, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification without vendor id
        /// </summary>
        public const string TargetIdentificationId = "160E A035";

        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 3035R";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3035R"/> class.
        /// </summary>
        public NX3035R()
            : base(
                "NX3035R",
                "333Mhz CPU, 512 Mb FLASH, 512 Mb RAM, 6 Ethernet, 1 Serial Channels with Redundancy Capability",
                DeviceCategories.NextoFamilyId,
                4)
        {
        }

        /// <summary>
        /// Gets the web search key.
        /// </summary>
        public override sealed string WebSearchKey
        {
            // Shares the search key "NX3035" with NX3035, so a search for either CPU uses the same
            // key.
            get { return "NX3035"; }
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // Differs from NX3035 only by the "R" suffix, which keeps the two catalog entries
                // apart.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the x3 digit target identification for the catalogue item.
        /// </summary>
        /// <value>
        /// The target identification.
        /// </value>
        public sealed override string TargetId
        {
            get
            {
                // Same target id as NX3035, so both map to one target while their device ids
                // differ.
                return TargetIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            get { return typeof(NX3035RData); }
        }

        /// <summary>
        /// Gets the target CPU features.
        /// </summary>
        public override TargetCpuFeatures TargetCpuFeatures =>
            TargetCpuFeatures.RedundancyCapability;

        /// <summary>
        /// Determines if this profile is available for this cpu.
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        /// <returns><c>true</c> if available; otherwise <c>false</c>.</returns>
        public override bool IsProfileAvailableForCpu(string profileName)
        {
            // Only profiles of the Redundancy kind are offered, in line with the
            // RedundancyCapability feature this CPU reports.
            return CodeBase.Customization.Oem.Profiles.IsProfileKind(profileName, CodeBase.Customization.ProjectProfileKinds.Redundancy);
        }
    }
}
