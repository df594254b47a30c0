/*
 * Decides, for a target device, whether Ethernet expansions may be added, how many and in which
 * modes. Create returns an empty 0-to-0 expansion when there is no target, when the license does
 * not allow Ethernet expansion, or when the target settings report a maximum of zero. Otherwise it
 * offers single mode, plus redundant mode when the target supports it. The mode entries come from
 * a lookup table built once in the constructor, so every call reuses the same entry objects.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Licensing;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Ethernet
{
    internal class NextoEthernetExpansionFactory : INextoEthernetExpansionFactory
    {
        private readonly ILocalTargetSettings localTargetSettings;
        private readonly ILicenseFeatures licenseFeatures;
        /// <summary>
        /// Keyed by mode, so Create can fetch the localized entry for a mode directly; each key
        /// appears once in the table below.
        /// </summary>
        private readonly Dictionary<NextoEthernetMode, NextoEthernetModeEntry> allModes;

        /// <summary>
        /// Parameterless form that takes its license and target-settings services from the shared
        /// Deps container.
        /// </summary>
        public NextoEthernetExpansionFactory() 
            : this(Deps.LicenseFeatures, Deps.LocalTargetSettings)
        {
        }

        public NextoEthernetExpansionFactory(ILicenseFeatures licenseFeatures, ILocalTargetSettings localTargetSettings)
        {
            Guard.IsNotNull(licenseFeatures, nameof(licenseFeatures));
            Guard.IsNotNull(localTargetSettings, nameof(localTargetSettings));

            this.licenseFeatures = licenseFeatures;
            this.localTargetSettings = localTargetSettings;

            allModes = new[]
                       {
                           (NextoEthernetMode.SingleMode, Strings.NetworkType_SingleFailureDisable),
                           (NextoEthernetMode.SingleModelAndSwitchoverOnFailure, Strings.NetworkType_SingleFailureEnable),
                           (NextoEthernetMode.RedundantMode, Strings.NetworkType_RedundantFailureDisable),
                           (NextoEthernetMode.RedundantModeAndSwitchoverOnFailure, Strings.NetworkType_RedundantFailureEnable),
                       }.ToDictionary(i => i.Item1, i => new NextoEthernetModeEntry(i.Item1, i.Item2));
        }

        public INextoEthernetExpansion Create(IDeviceIdentification targetIdentification)
        {
            if (targetIdentification == null)
            {
                return new NextoEthernetExpansion();
            }

            if (!licenseFeatures.IsEthernetExpansionAllowed())
            {
                return new NextoEthernetExpansion();
            }

            var max = localTargetSettings.GetMaximumEthernetExpansions(targetIdentification);
            if (max == 0)
            {
                return new NextoEthernetExpansion();
            }

            // Single mode is added first, so a target with redundancy support gets the list in the
            // order single, redundant.
            var modes = new List<NextoEthernetModeEntry> { allModes[NextoEthernetMode.SingleMode] };
            if (localTargetSettings.HasSupportRedundantEthernetExpansions(targetIdentification))
            {
                modes.Add(allModes[NextoEthernetMode.RedundantMode]);
            }

            // The minimum is fixed at zero; for example, a target maximum of 2 gives an expansion
            // allowing 0 to 2.
            return new NextoEthernetExpansion(0, max, modes);
        }
    }
} 
