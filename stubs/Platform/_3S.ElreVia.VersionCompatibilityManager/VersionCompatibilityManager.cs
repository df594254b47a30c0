// Stand-in for the host platform: the version compatibility manager; it holds the selection mode set last.
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.VersionCompatibilityManager
{
    [TypeGuid("{7731ca41-c15e-42dc-8a3b-8e9b8b4b372e}")]
    [SystemInterface("_3S.ElreVia.VersionCompatibilityManager.IVersionCompatibilityManager4")]
    public class VersionCompatibilityManager : IVersionCompatibilityManager4
    {
        public VersionSelectionMode VersionSelectionMode { get; private set; }

        public void SetVersionSelectionMode(VersionSelectionMode mode)
        {
            VersionSelectionMode = mode;
        }

        /// <summary>The stand-in's projects carry no library versions and keep their devices' versions: nothing changes.</summary>
        public void CheckVersioning(int projectHandle)
        {
        }
    }
}
