// Stand-in for the host platform: a library a visualisation profile names (company, title and version).
namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public interface IVisualizationLibrary
    {
        string Company { get; }

        string Title { get; }

        System.Version Version { get; }
    }
}
