// Stand-in for the host platform: the element repository's side of a visualisation profile, and its content:
// the assembly file with the element code generated for the profile.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IRepositoryProfile
    {
        IRepositoryContent2 Content { get; }
    }

    public interface IRepositoryContent2
    {
        /// <summary>The path of the generated assembly, or null for a profile older than such assemblies.</summary>
        string ContentAssembly { get; }
    }

    public class RepositoryProfile : IRepositoryProfile
    {
        public RepositoryProfile(IRepositoryContent2 content)
        {
            Content = content;
        }

        public IRepositoryContent2 Content { get; }
    }

    public class RepositoryContent : IRepositoryContent2
    {
        public RepositoryContent(string stContentAssembly)
        {
            ContentAssembly = stContentAssembly;
        }

        public string ContentAssembly { get; }
    }
}
