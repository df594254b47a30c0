// Stand-in for the host platform: the visualisation profile manager, holding the active profile and telling
// when another one becomes active.
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    [TypeGuid("{6f0b2c7e-4a51-4c7d-9a0e-3d2b8e51c4a7}")]
    [SystemInterface("PELTELOR.ElreVia.VisualElemRepository.Profiles.IVisualizationProfileManager")]
    public class VisualizationProfileManager : IVisualizationProfileManager6
    {
        private IVisualizationProfile _activeProfile;

        public IVisualizationProfile ActiveProfile
        {
            get { return _activeProfile; }
            set
            {
                IVisualizationProfile oldProfile = _activeProfile;
                _activeProfile = value;
                AfterActiveProfileChanged?.Invoke(this, new VisualizationProfileChangedEventArgs(oldProfile, value));
            }
        }

        public event VisualizationProfileChangedEventHandler AfterActiveProfileChanged;
    }
}
