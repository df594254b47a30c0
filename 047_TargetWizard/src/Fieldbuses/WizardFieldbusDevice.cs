/*
 * Base for the fieldbus device models: it checks and stores the display name and identification,
 * and fixes a base name that is either given or derived from the display name.
 */
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Device;

namespace TargetWizard.Fieldbuses
{
    public abstract class WizardFieldbusDevice : IWizardFieldbusDevice
    {
        protected WizardFieldbusDevice(string displayName, IDeviceIdentification identification, string? baseName = null)
        {
            Guard.IsNotNullOrWhiteSpace(displayName);
            Guard.IsNotNull(identification);

            DisplayName = displayName;
            Identification = identification;

            // An empty base name counts as missing; a whitespace one is kept as given.
            if (!string.IsNullOrEmpty(baseName))
            {
                BaseName = baseName;
                return;
            }

            BaseName = GenerateBaseName(displayName);
        }

        public string DisplayName { get; }
        public string BaseName { get; }
        public IDeviceIdentification Identification { get; }

        /// <summary>
        /// Turns each character outside letters, digits and '_' into '_', merges runs and trims the
        /// ends: "Pump Station #1" becomes "Pump_Station__1", then "Pump_Station_1".
        /// </summary>
        private static string GenerateBaseName(string displayName)
        {
            var cleaned = System.Text.RegularExpressions.Regex.Replace(displayName, @"[^a-zA-Z0-9_]", "_");
            var collapsed = System.Text.RegularExpressions.Regex.Replace(cleaned, @"_+", "_");
            return collapsed.Trim('_');
        }
    }
}
