// Stand-in for the host platform: a library a visualisation profile names (company, title and version).
namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public interface IVisualizationLibrary
    {
        string Company { get; }

        string Title { get; }

        System.Version Version { get; }
    }

    /// <summary>A library as a profile names it.</summary>
    public class VisualizationLibrary : IVisualizationLibrary
    {
        public VisualizationLibrary(string stCompany, string stTitle, System.Version version)
        {
            Company = stCompany;
            Title = stTitle;
            Version = version;
        }

        public string Company { get; }

        public string Title { get; }

        public System.Version Version { get; }
    }
}
