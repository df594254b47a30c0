// Stand-in for the host platform: the visualisation profile manager, holding the active profile (the program's
// profile's until another is set) and telling when another one becomes active.
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    [TypeGuid("{6f0b2c7e-4a51-4c7d-9a0e-3d2b8e51c4a7}")]
    [SystemInterface("PELTELOR.ElreVia.VisualElemRepository.Profiles.IVisualizationProfileManager")]
    public class VisualizationProfileManager : IVisualizationProfileManager6, IVisualizationProfileManager4
    {
        private IVisualizationProfile _activeProfile;
        private IVisualizationProfile _programProfile;

        /// <summary>The profile set; where none is, the one of the profile the program runs with (as the host gives it).</summary>
        public IVisualizationProfile ActiveProfile
        {
            get { return _activeProfile ?? ProgramProfile; }
            set
            {
                IVisualizationProfile oldProfile = ActiveProfile;
                BeforeActiveProfileChanging?.Invoke(this, new VisualizationProfileChangingEventArgs(oldProfile, value ?? ProgramProfile));
                _activeProfile = value;
                AfterActiveProfileChanged?.Invoke(this, new VisualizationProfileChangedEventArgs(oldProfile, ActiveProfile));
            }
        }

        private IVisualizationProfile ProgramProfile
        {
            get
            {
                string stName = ComponentManager.Singleton?.Host?.ActiveProfileName;
                if (_programProfile == null && stName != null)
                    _programProfile = new VisualizationProfile(stName, null);
                return _programProfile;
            }
        }

        public event VisualizationProfileChangedEventHandler AfterActiveProfileChanged;

        public event VisualizationProfileChangingEventHandler BeforeActiveProfileChanging;

        public IVisualizationExtension[] ActiveExtensions { get; set; } = new IVisualizationExtension[0];

        /// <summary>The stand-in holds one profile, the active one.</summary>
        public IVisualizationProfile FindNewestProfile() => ActiveProfile;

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
