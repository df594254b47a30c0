/*
 * Builds a bulleted, multi-line summary of a target's hardware from OEM settings. Each dictionary
 * key is a setting path read for the given device. Paths whose last segment ends in "Features" are
 * read as string arrays, and each feature is shown as its localized text. All other paths are read
 * as integer counts with a label. Non-positive counts and empty feature lists add nothing, and the
 * final line break is trimmed.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using OEMSettings;
using System.Text;

namespace TargetWizard.TargetPages.SelectTargetPage.Factories
{
    [TypeGuid("{6FCDF35E-F7A7-48C7-A062-B881BA6D6FF3}")]
    public class TargetInfoFactory : ITargetInfoFactory
    {
        /// <summary>
        /// Bullet put in front of every line.
        /// </summary>
        private const char ItemIndicator = '•';

        /// <summary>
        /// Keys are setting paths and also the full list of settings Create reads. Values are the
        /// labels printed after a count.
        /// </summary>
        private readonly Dictionary<string, string> keyToNameConverter =
            new Dictionary<string, string>
            {
                { "Information/Interfaces/Ethernet", Strings.EthernetInterfaceText },
                { "Information/Interfaces/Serial", Strings.SerialInterfaceText },
                { "Information/Interfaces/CAN", Strings.CanInterfaceText },
                { "Information/Interfaces/MemoryCard", Strings.MemoryCardInterfaceText },
                { "Information/Interfaces/USB", Strings.UsbPortText },
                { "Information/Interfaces/SDI12", Strings.SDI12InterfaceText },
                { "Information/IoChannels/DigitalInput", Strings.DigitalInputText },
                { "Information/IoChannels/DigitalOutput-DOT", Strings.DigitalOutputText },
                { "Information/IoChannels/AnalogInputs-VI", Strings.AnalogInputViText },
                { "Information/IoChannels/AnalogInputs-I", Strings.AnalogInputIText },
                { "Information/IoChannels/AnalogIntputs-RTD", Strings.AnalogInputRtdTex },
                { "Information/IoChannels/AnalogOutputs-VI", Strings.AnalogOutputViText },
                { "Information/Features", "Features" },
                { "Information/Memory/RetainPersistantMemory", Strings.RetainPersistantText }
            };

        private readonly OEMSettings.IOEMSettingsManager oemSettingsManager;

        public TargetInfoFactory()
            : this(AP.Deps.OEMSettingsManager)
        {
        }

        /// <summary>
        /// Every lookup in this class goes through this manager.
        /// </summary>
        public TargetInfoFactory(IOEMSettingsManager oemSettingsManager)
        {
            Guard.IsNotNull(oemSettingsManager, nameof(oemSettingsManager));
            this.oemSettingsManager = oemSettingsManager;
        }

        /// <inheritdoc/>
        public string Create(IDeviceIdentification deviceIdentification)
        {
            Guard.IsNotNull(deviceIdentification, nameof(deviceIdentification));
            var stringBuilder = new StringBuilder();

            // Each key adds zero or more lines.
            keyToNameConverter.Keys.ToList().ForEach(k => AppendValueForKey(deviceIdentification, stringBuilder, k));

            // TrimEnd drops the newline left by the last AppendLine. The result is empty when no
            // line was added.
            return stringBuilder.ToString().TrimEnd();
        }

        internal void AppendValueForKey(IDeviceIdentification deviceIdentification, StringBuilder stringBuilder,
            string fullKey)
        {
            var section = ExtractSection(fullKey);
            // Case-insensitive check on the last path segment. "Information/Features" gives
            // "Features" and takes the array path.
            if (section.EndsWith("Features", StringComparison.OrdinalIgnoreCase))
            {
                AppendStringArrayValues(deviceIdentification, stringBuilder, fullKey);
            }
            else
            {
                AppendCountValue(deviceIdentification, stringBuilder, fullKey, section);
            }
        }

        internal void AppendCountValue(IDeviceIdentification deviceIdentification, StringBuilder stringBuilder,
            string fullKey, string section)
        {
            // A zero or negative count, e.g. no CAN ports, produces no line.
            var value = oemSettingsManager.GetTargetValue<int>(deviceIdentification, fullKey);
            if (value <= 0)
            {
                return;
            }

            // A key missing from the dictionary prints as its own path.
            var nameKey = keyToNameConverter.TryGetValue(fullKey, out var v) ? v : fullKey;

            // Sections ending in "Memory" get no "x". A count of 2 for Ethernet prints "• 2x "
            // plus the Ethernet label, while 64 for RetainPersistantMemory prints "• 64 " plus its
            // label.
            var multiplayer = section.EndsWith("Memory", StringComparison.OrdinalIgnoreCase) ? string.Empty : "x";
            stringBuilder.AppendLine($"{ItemIndicator} {value}{multiplayer} {nameKey}");
        }

        internal void AppendStringArrayValues(IDeviceIdentification deviceIdentification, StringBuilder stringBuilder,
            string fullKey)
        {
            var featureKeys = oemSettingsManager.GetTargetValue<string[]>(deviceIdentification, fullKey);
            if (featureKeys.Length == 0)
            {
                return;
            }

            foreach (string featureKey in featureKeys)
            {
                // Each feature key is resolved under a fixed prefix, e.g. "Wifi" becomes
                // "OemSettings/Strings/Wifi".
                var localizedStringKey = $"OemSettings/Strings/{featureKey}";
                var featureValue = oemSettingsManager.GetLocalizableDefaultValue<string>(localizedStringKey);
                stringBuilder.AppendLine($"{ItemIndicator} {featureValue}");
            }
        }

        /// <summary>
        /// Returns the text after the last slash, e.g. "Information/Interfaces/CAN" gives "CAN". A
        /// key without a slash is returned whole.
        /// </summary>
        internal string ExtractSection(string fullKey)
        {
            var index = fullKey.LastIndexOf('/');
            return index < 0 ? fullKey : fullKey.Substring(index + 1);
        }
    }
}
