// Stand-in for the host platform: a visualisation profile (the set of element versions a project uses) and the
// repository profile that holds its element code.
namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public interface IVisualizationProfile
    {
        string Name { get; }

        /// <summary>A number that is the same for profiles whose generated code is compatible: here their name and version.</summary>
        long CalculateCompatibilityId();

        /// <summary>The libraries the profile names.</summary>
        IVisualizationLibrary[] Libraries { get; }
    }

    public interface IVisualizationProfile2 : IVisualizationProfile
    {
        IRepositoryProfile RepositoryProfile { get; }
    }

    /// <summary>A profile with the version of the visualisation elements it holds.</summary>
    public interface IVisualizationProfile3 : IVisualizationProfile2
    {
        System.Version Version { get; }
    }

    /// <summary>A profile that extends another one with further elements.</summary>
    public interface IVisualizationExtension : IVisualizationProfile
    {
    }

    /// <summary>A profile as the stand-in holds it: its name, its repository profile and its version.</summary>
    public class VisualizationProfile : IVisualizationProfile3
    {
        public VisualizationProfile(string stName, IRepositoryProfile repositoryProfile)
        {
            Name = stName;
            RepositoryProfile = repositoryProfile;
        }

        public string Name { get; }

        public IRepositoryProfile RepositoryProfile { get; }

        public System.Version Version { get; set; }

        public long CalculateCompatibilityId()
        {
            PELTELOR.ElreVia.Compression.Checksums.Crc32 crc = new PELTELOR.ElreVia.Compression.Checksums.Crc32();
            crc.Update(System.Text.Encoding.UTF8.GetBytes(Name + "|" + Version));
            return crc.Value;
        }

        public IVisualizationLibrary[] Libraries { get; set; } = new IVisualizationLibrary[0];
    }
}
