// Stand-in for the host platform: the visualisation profiles, one of them active.
namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public interface IVisualizationProfileManager5
    {
        /// <summary>The profile the project's visualisations are built with, or null.</summary>
        IVisualizationProfile ActiveProfile { get; }

        /// <summary>Raised after another profile became active.</summary>
        event VisualizationProfileChangedEventHandler AfterActiveProfileChanged;
    }
}
