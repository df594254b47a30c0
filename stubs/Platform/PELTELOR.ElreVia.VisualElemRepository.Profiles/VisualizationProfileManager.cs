// Stand-in for the host platform: the visualisation profile manager, holding the active profile and telling
// when another one becomes active.
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    [TypeGuid("{6f0b2c7e-4a51-4c7d-9a0e-3d2b8e51c4a7}")]
    [SystemInterface("PELTELOR.ElreVia.VisualElemRepository.Profiles.IVisualizationProfileManager")]
    public class VisualizationProfileManager : IVisualizationProfileManager6, IVisualizationProfileManager4
    {
        private IVisualizationProfile _activeProfile;

        public IVisualizationProfile ActiveProfile
        {
            get { return _activeProfile; }
            set
            {
                IVisualizationProfile oldProfile = _activeProfile;
                BeforeActiveProfileChanging?.Invoke(this, new VisualizationProfileChangingEventArgs(oldProfile, value));
                _activeProfile = value;
                AfterActiveProfileChanged?.Invoke(this, new VisualizationProfileChangedEventArgs(oldProfile, value));
            }
        }

        public event VisualizationProfileChangedEventHandler AfterActiveProfileChanged;

        public event VisualizationProfileChangingEventHandler BeforeActiveProfileChanging;

        public IVisualizationExtension[] ActiveExtensions { get; set; } = new IVisualizationExtension[0];

        /// <summary>The stand-in holds one profile, the active one.</summary>
        public IVisualizationProfile FindNewestProfile() => _activeProfile;

        /// <summary>The stand-in's profiles name no element versions, so a visualisation has nothing to be brought up to.</summary>
        public void ExecuteUpdates(Core.Objects.IObject visualization, object context, IVisualizationProfile profile)
        {
        }

        /// <summary>The stand-in's profiles name their libraries only to tell their version; none is loaded into an application.</summary>
        public void AddNecessaryLibraries(System.Guid applicationGuid)
        {
        }
    }
}
