// Stand-in for the host platform: the version compatibility manager, which chooses the versions of
// a project's libraries and devices when the project is opened.
namespace _3S.ElreVia.VersionCompatibilityManager
{
    public interface IVersionCompatibilityManager
    {
        void SetVersionSelectionMode(VersionSelectionMode mode);
    }

    public interface IVersionCompatibilityManager4 : IVersionCompatibilityManager
    {
        /// <summary>Checks the project's library and device versions in the selection mode set.</summary>
        void CheckVersioning(int projectHandle);
    }
}
