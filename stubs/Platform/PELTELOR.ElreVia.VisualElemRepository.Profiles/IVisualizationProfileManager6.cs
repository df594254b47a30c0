// Stand-in for the host platform: the profile manager as the visualisation object uses it: told before another
// profile becomes active, it brings a visualisation up to a profile and adds the libraries it needs to an application.
namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public interface IVisualizationProfileManager6 : IVisualizationProfileManager5
    {
        event VisualizationProfileChangingEventHandler BeforeActiveProfileChanging;

        /// <summary>The extensions active with the profile (none: an empty array).</summary>
        IVisualizationExtension[] ActiveExtensions { get; }

        /// <summary>Brings the visualisation's elements up to the profile.</summary>
        void ExecuteUpdates(Core.Objects.IObject visualization, object context, IVisualizationProfile profile);

        /// <summary>Adds to the application the libraries the active profile needs.</summary>
        void AddNecessaryLibraries(System.Guid applicationGuid);
    }
}
