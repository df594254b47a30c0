// Stand-in for the host platform: a visualisation profile (the set of element versions a project uses) and the
// repository profile that holds its element code.
namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public interface IVisualizationProfile
    {
        string Name { get; }

        /// <summary>The libraries the profile names.</summary>
        IVisualizationLibrary[] Libraries { get; }

        /// <summary>An id that two profiles share when visualisations made with one fit the other (same name and libraries).</summary>
        long CalculateCompatibilityId();
    }

    public interface IVisualizationProfile2 : IVisualizationProfile
    {
        IRepositoryProfile RepositoryProfile { get; }
    }

    /// <summary>A profile with the version of the visualisation elements it holds.</summary>
    public interface IVisualizationProfile3 : IVisualizationProfile2
    {
        System.Version Version { get; }

        /// <summary>What the profile says about itself: the version of the language model its elements are described in.</summary>
        IProfileInfo2 ProfileInfo2 { get; }
    }

    public interface IProfileInfo2
    {
        IVersionInfo LanguageModelVersionInfo { get; }
    }

    /// <summary>A version as a profile gives it.</summary>
    public interface IVersionInfo
    {
        /// <summary>Whether the version is at least major.minor.</summary>
        bool GE(int nMajor, int nMinor);

        int MajorVersion { get; }

        int MinorVersion { get; }
    }

    /// <summary>A profile that extends another one with further elements.</summary>
    public interface IVisualizationExtension : IVisualizationProfile
    {
        /// <summary>The name of the extension's file (its archive is downloaded under it).</summary>
        string FileName { get; }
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

        public IVisualizationLibrary[] Libraries { get; set; } = new IVisualizationLibrary[0];

        /// <summary>A stable hash (FNV-1a) of the name and the libraries' company, title and version.</summary>
        public long CalculateCompatibilityId()
        {
            ulong hash = 14695981039346656037UL;
            System.Text.StringBuilder text = new System.Text.StringBuilder(Name);
            foreach (IVisualizationLibrary library in Libraries)
                text.Append('|').Append(library.Company).Append(',').Append(library.Title).Append(',').Append(library.Version);
            foreach (char c in text.ToString())
            {
                hash ^= c;
                hash *= 1099511628211UL;
            }
            return (long)(hash >> 1);
        }

        /// <summary>The version of the language model the profile's elements are described in; not set, 0.0.</summary>
        public System.Version LanguageModelVersion { get; set; } = new System.Version(0, 0);

        public IProfileInfo2 ProfileInfo2 => new ProfileInfo(LanguageModelVersion);

        private sealed class ProfileInfo : IProfileInfo2, IVersionInfo
        {
            private readonly System.Version _version;

            internal ProfileInfo(System.Version version)
            {
                _version = version;
            }

            public IVersionInfo LanguageModelVersionInfo => this;

            public bool GE(int nMajor, int nMinor)
            {
                return _version >= new System.Version(nMajor, nMinor);
            }

            public int MajorVersion => _version.Major;

            public int MinorVersion => _version.Minor;
        }
    }
}
