/*
 * Returns the localized profiles available for a target, given a flag for whether cluster
 * redundancy is enabled.
 */
using _3S.ElreVia.Core.Device;
using CodeBase.Customization;

namespace Evsatro.DiagramEditor.Wizard.Services.Profile
{
    public interface INextoProfilesProvider
    {
        ILocalizedProfile[] GetAvailableProfiles(IDeviceIdentification targetIdentification, bool isClusterRedundancyEnabled);
    }
}
