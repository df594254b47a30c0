// Stand-in for the host platform: how the version compatibility manager chooses versions.
namespace _3S.ElreVia.VersionCompatibilityManager
{
    public enum VersionSelectionMode
    {
        /// <summary>No versions are changed (the default).</summary>
        Disable,
        /// <summary>Everything is updated without asking.</summary>
        Update,
        OldestVersion,
        ProjectVersion,
        Latest
    }
}
