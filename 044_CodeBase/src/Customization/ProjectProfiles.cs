using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CodeBase.Customization.Serializable;
using static NetExtensions.DictionaryExtension;

namespace CodeBase.Customization
{
    /// <summary>
    /// Represents the logic of customization profiles.
    /// </summary>
    public class ProjectProfiles
    {
        private readonly IDictionary<string, OemProfile> profiles;
        private readonly IDictionary<string, string> localizedNames;
        private readonly IDictionary<string, string> alternativeNames;
        private readonly IDictionary<string, ProjectProfileKinds> projectKinds;

        internal ProjectProfiles(OemSerializable oemDeserialized)
        {
            // Names of the free and redundant profiles, stored as given in the customization.
            FreeProfile = oemDeserialized.Profiles.FreeProfile;
            RedundantProfile = oemDeserialized.Profiles.RedundantProfile;
            HalfClusterRedundancyProfile = oemDeserialized.Profiles.HalfClusterRedundancyProfile;
            var oemProfiles = oemDeserialized.Profiles.Profiles;

            // Maps alternative names to real names; only profiles with a non-blank alternative
            // name take part. Duplicate keys depend on ToReadOnlyDictionary.
            alternativeNames = Build(oemProfiles.Where(HasAlternativeName),
                profile => (key: profile.AlternativeName, value: profile.Name));
            // Localized names are resolved once at construction, not on each lookup.
            localizedNames = Build(oemProfiles,
                profile => (key: profile.Name, value: Oem.GetString(profile.Name)));
            projectKinds = Build(oemProfiles,
                profile => (key: profile.Name, value: GetProjectKind(profile)));
            profiles = Build(oemProfiles,
                profile => (key: profile.Name, value: profile));
        }

        public string FreeProfile { get; }

        public string RedundantProfile { get; }

        public string HalfClusterRedundancyProfile { get; }

        /// <summary>
        /// Fixes the alternative profile name to profile name.
        /// </summary>
        /// <param name="profileName">The name of the profile.</param>
        /// <returns><c>null</c> when an invalid input was provided, otherwise, the fixed profile name.</returns>
        public string FixProfileName(string profileName)
        {
            if (TryFixProfileName(profileName, out var fixedProfileName) == false)
            {
                return null;
            }

            return fixedProfileName;
        }

        /// <summary>
        /// Trys to fix the alternative profile name to profile name.
        /// </summary>
        /// <param name="profileName">The name of the profile.</param>
        /// <param name="fixedProfileName">Contains the fixed profile name if the operation was succeeded, otherwise, it contains <c>null</c>.</param>
        /// <returns><c>true</c> when success in fixing the alternative profile name, otherwise, <c>false</c>.</returns>
        public bool TryFixProfileName(string profileName, out string fixedProfileName)
        {
            // Blank names fail; all callers treat that as not found or return the input unchanged.
            if (string.IsNullOrWhiteSpace(profileName))
            {
                fixedProfileName = null;
                return false;
            }

            if (alternativeNames.TryGetValue(profileName, out fixedProfileName))
            {
                return true;
            }

            // Names without an alternative pass through unchanged, so unknown names also succeed
            // here; existence is checked by the callers.
            fixedProfileName = profileName;
            return true;
        }

        /// <summary>
        /// Checks whether the <paramref name="profileName"/> is the <paramref name="expectedProfileKind"/>.
        /// </summary>
        /// <param name="profileName">The name of the profile.</param>
        /// <param name="expectedProfileKind">The expected profile kind to match against.</param>
        /// <returns><c>true</c> when the operation is succeeded and profile is <paramref name="expectedProfileKind"/>, otherwise, <c>false</c>.</returns>
        public bool IsProfileKind(string profileName, ProjectProfileKinds expectedProfileKind)
        {
            if (TryFixProfileName(profileName, out var fixedProfileName) == false)
            {
                return false;
            }

            return projectKinds.TryGetValue(fixedProfileName, out var profileKind)
                   && (profileKind & expectedProfileKind) > 0;
        }

        /// <summary>
        /// Checks whether the <paramref name="profileName"/> exists in the definition.
        /// </summary>
        /// <param name="profileName">The name of the profile to check.</param>
        /// <returns><c>true</c> when the <paramref name="profileName"/> exists in the definition, otherwise, <c>false</c>.</returns>
        public bool ContainsProfile(string profileName)
        {
            if (TryFixProfileName(profileName, out var fixedProfileName) == false)
            {
                return false;
            }

            return profiles.ContainsKey(fixedProfileName);
        }

        /// <summary>
        /// Gets the localized name of the profile.
        /// </summary>
        /// <param name="profileName">The name of the profile.</param>
        /// <returns>The localized name of the <paramref name="profileName"/>.</returns>
        public string GetLocalizedProfileName(string profileName)
        {
            if (TryFixProfileName(profileName, out var fixedProfileName) == false)
            {
                // Falls back to the name as given, not the resolved one, when no localization
                // exists.
                return profileName;
            }

            if (localizedNames.TryGetValue(fixedProfileName, out var localizedProfileName))
            {
                return localizedProfileName;
            }

            return profileName;
        }

        /// <summary>
        /// Gets the profiles that existent in the definition and that match the given <paramref name="predicate"/>.
        /// </summary>
        /// <param name="predicate">The match predicate of profiles to check.</param>
        /// <returns>An <see cref="IEnumerable{LocalizedProfile}"/> contains the existent profile information.</returns>
        public IEnumerable<LocalizedProfile> GetProfiles(System.Predicate<string> predicate)
        {
            // Enumerates in dictionary order and is evaluated lazily, calling the predicate during
            // iteration.
            foreach (var profile in localizedNames)
            {
                var profileName = profile.Key;
                var profileLocalizedName = profile.Value;

                if (predicate(profileName))
                {
                    yield return new LocalizedProfile(profileName, profileLocalizedName);
                }
            }
        }

        private static ReadOnlyDictionary<TKey, TValue>
            Build<TKey, TValue>(IEnumerable<OemProfile> profiles, System.Func<OemProfile, (TKey key, TValue value)> selector)
        {
            return profiles.Select(selector).ToReadOnlyDictionary();
        }

        private static ProjectProfileKinds GetProjectKind(OemProfile profile)
        {
            var profileKind = ProjectProfileKinds.None;

            void LoadProfileKind(ProjectProfileKinds loadingProfileKind, bool condition)
            {
                // Adding 0 leaves the flags unchanged when the condition is false.
                profileKind |= condition ? loadingProfileKind : 0;
            }

            LoadProfileKind(ProjectProfileKinds.Custom, profile.CustomProfile);
            LoadProfileKind(ProjectProfileKinds.Machine, profile.MachineProfile);
            LoadProfileKind(ProjectProfileKinds.Rtu, profile.RtuProfile);
            LoadProfileKind(ProjectProfileKinds.Safety, profile.SafetyProfile);
            LoadProfileKind(ProjectProfileKinds.User, profile.UserProfile);
            LoadProfileKind(ProjectProfileKinds.Redundancy, profile.RedundancyProfile);
            LoadProfileKind(ProjectProfileKinds.ModbusTcpHead, profile.ModbusTcpHeadProfile);
            // Every profile that is not RTU counts as PLC, so a profile is always one of the two.
            LoadProfileKind(ProjectProfileKinds.Plc, profile.RtuProfile == false);

            return profileKind;
        }

        private static bool HasAlternativeName(OemProfile oemProfile)
        {
            return string.IsNullOrWhiteSpace(oemProfile.AlternativeName) == false;
        }
    }
}
