/*
 * Decides, for a target device, whether Profibus expansions may be added, how many and in which
 * modes. Create returns an empty 0-to-0 expansion when there is no target, when the license does
 * not allow Profibus, or when the target settings report a maximum of zero. Otherwise it offers
 * single mode, plus redundant mode when the target supports it. The two mode entries are built
 * once in the constructor and reused by every call.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Licensing;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Profibus
{
    internal class NextoProfibusExpansionFactory : INextoProfibusExpansionFactory
    {
        private readonly ILocalTargetSettings localTargetSettings;
        private readonly ILicenseFeatures licenseFeatures;
        /// <summary>
        /// Keyed by mode, so Create can fetch the localized entry for a mode directly.
        /// </summary>
        private readonly Dictionary<NextoProfibusMode, NextoProfibusModeEntry> allModes;

        /// <summary>
        /// Parameterless form that takes its license and target-settings services from the shared
        /// Deps container.
        /// </summary>
        public NextoProfibusExpansionFactory() 
            : this(Deps.LicenseFeatures, Deps.LocalTargetSettings)
        {
        }

        public NextoProfibusExpansionFactory(ILicenseFeatures licenseFeatures, ILocalTargetSettings localTargetSettings)
        {
            Guard.IsNotNull(licenseFeatures, nameof(licenseFeatures));
            Guard.IsNotNull(localTargetSettings, nameof(localTargetSettings));

            this.licenseFeatures = licenseFeatures;
            this.localTargetSettings = localTargetSettings;

            allModes = new[]
                       {
                           (NextoProfibusMode.SingleMode, Strings.NetworkType_Single),
                           (NextoProfibusMode.RedundantMode, Strings.NetworkType_Redundant),
                       }.ToDictionary(i => i.Item1, i => new NextoProfibusModeEntry(i.Item1, i.Item2));
        }

        public INextoProfibusExpansion Create(IDeviceIdentification targetIdentification)
        {
            if (targetIdentification == null)
            {
                return new NextoProfibusExpansion();
            }

            if (!licenseFeatures.IsProfibusAllowed())
            {
                return new NextoProfibusExpansion();
            }

            var max = localTargetSettings.GetMaximumProfibusExpansions(targetIdentification);
            if (max == 0)
            {
                return new NextoProfibusExpansion();
            }

            // Single mode is added first, so a redundancy-capable target gets the list in the
            // order single, redundant.
            var modes = new List<NextoProfibusModeEntry> { allModes[NextoProfibusMode.SingleMode] };
            if (localTargetSettings.HasSupportRedundantProfibusExpansions(targetIdentification))
            {
                modes.Add(allModes[NextoProfibusMode.RedundantMode]);
            }

            // The minimum is fixed at zero; for example, a target maximum of 4 gives an expansion
            // allowing 0 to 4.
            return new NextoProfibusExpansion(0, max, modes);
        }
    }
} 
