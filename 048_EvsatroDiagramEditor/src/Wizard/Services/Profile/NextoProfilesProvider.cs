/*
 * Filters the known localized profiles down to those that a target accepts. A profile is kept when
 * at least one target-update constraint accepts its name for that target and redundancy setting.
 * Both inputs are copied into arrays once, at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase.Customization;
using ProjectUpdate;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Wizard.Services.Profile
{
    [TypeGuid("{77D8DB3D-6BBF-4379-84DD-5AC668A35AA1}")]
    internal class NextoProfilesProvider : INextoProfilesProvider
    {
        private readonly ITargetUpdateConstraints[] constraints;
        private readonly ILocalizedProfile[] profiles;

        /// <summary>
        /// Default wiring loads every profile, because the name filter accepts all names, together
        /// with the constraints from Deps.
        /// </summary>
        public NextoProfilesProvider()
            : this(
                Deps.TargetUpdateConstraints,
                CodeBase.Customization.Oem.Profiles.GetProfiles(profileName => true))
        {
        }

        public NextoProfilesProvider(
            IEnumerable<ITargetUpdateConstraints> constraints,
            IEnumerable<ILocalizedProfile> profiles)
        {
            Guard.IsNotNull(constraints, nameof(constraints));
            Guard.IsNotNull(profiles, nameof(profiles));

            // ToArray takes a snapshot, so later changes to the source sequences do not affect
            // results.
            this.constraints = constraints.ToArray();
            this.profiles = profiles.ToArray();
        }

        /// <summary>
        /// A null target gives an empty array; otherwise the result keeps the order of the stored
        /// profiles.
        /// </summary>
        public ILocalizedProfile[] GetAvailableProfiles(IDeviceIdentification targetIdentification, bool isClusterRedundancyEnabled)
        {
            if (targetIdentification == null)
            {
                return Array.Empty<ILocalizedProfile>();
            }

            return profiles.Where(profile => IsAvailableProfile(targetIdentification, profile.Name, isClusterRedundancyEnabled))
                        .ToArray();
        }

        /// <summary>
        /// Stops at the first accepting constraint. With no constraints it returns false, so no
        /// profile is available. For example, with two constraints where only the second accepts
        /// "Basic", "Basic" is available.
        /// </summary>
        private bool IsAvailableProfile(IDeviceIdentification targetIdentification, string profileName, bool isClusterRedundancyEnabled)
        {
            foreach (var constraint in constraints)
            {
                if (constraint.IsAcceptedProfile(targetIdentification, profileName, isClusterRedundancyEnabled))
                {
                    return true;
                }
            }

            return false;
        }
    }
} 
