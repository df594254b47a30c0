// Stand-in for the host platform: the element repository's side of a visualisation profile, and its content:
// the assembly file with the element code generated for the profile.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IRepositoryProfile
    {
        IRepositoryContent2 Content { get; }

        /// <summary>The visualisation profile the repository profile holds the element code of.</summary>
        Profiles.IVisualizationProfile Profile { get; }
    }

    public interface IRepositoryContent2
    {
        /// <summary>The path of the generated assembly, or null for a profile older than such assemblies.</summary>
        string ContentAssembly { get; }

        /// <summary>The path of the archive of the elements' code the browser client (web visualisation) runs.</summary>
        string ContentJarFile { get; }
    }

    public class RepositoryProfile : IRepositoryProfile
    {
        public RepositoryProfile(IRepositoryContent2 content)
        {
            Content = content;
        }

        public IRepositoryContent2 Content { get; }

        public Profiles.IVisualizationProfile Profile { get; set; }
    }

    public class RepositoryContent : IRepositoryContent2
    {
        public RepositoryContent(string stContentAssembly)
        {
            ContentAssembly = stContentAssembly;
        }

        public string ContentAssembly { get; }

        public string ContentJarFile { get; set; }
    }
}
