using _3S.ElreVia.Core.Components;
using _3S.ElreVia.VersionCompatibilityManager;

namespace CodeBase
{
    /// <summary>
    /// Tells the host's version compatibility manager how to choose the versions of a project's
    /// libraries and devices when it is opened.
    /// </summary>
    public static class VersionCompatibilityManager
    {
        /// <summary>
        /// Lets the host update everything without asking.
        /// </summary>
        public static void SetUpdateAllMode()
        {
            SetVersionSelectionMode(VersionSelectionMode.Update);
        }

        /// <summary>
        /// Back to the host's default: no versions are changed (the product's own update runs instead).
        /// </summary>
        public static void SetNoUpdatesMode()
        {
            SetVersionSelectionMode(VersionSelectionMode.Disable);
        }

        private static void SetVersionSelectionMode(VersionSelectionMode mode)
        {
            var instanceFactory = ComponentManager.Singleton.InstanceFactory;
            if (instanceFactory.IsSystemInstanceAvailable<IVersionCompatibilityManager4>())
            {
                instanceFactory.GetSystemInstance<IVersionCompatibilityManager4>().SetVersionSelectionMode(mode);
            }
        }
    }
}
