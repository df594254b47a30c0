// Stand-in for the host platform: the profile manager that finds the newest of the installed profiles.
namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public interface IVisualizationProfileManager4
    {
        /// <summary>The installed profile of the highest version, or null when none is installed.</summary>
        IVisualizationProfile FindNewestProfile();
    }
}
