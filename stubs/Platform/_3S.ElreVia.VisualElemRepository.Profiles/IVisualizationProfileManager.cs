// Stand-in for the host platform: the visualization profiles and the project's active one.
using System.Collections.Generic;

namespace _3S.ElreVia.VisualElemRepository.Profiles
{
    public interface IVisualizationProfile
    {
    }

    public interface IVisualizationProfileManager
    {
        IEnumerable<IVisualizationProfile> AvailableProfiles { get; }

        IVisualizationProfile ActiveProfile { get; set; }
    }
}
