using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;

namespace InternalPoints
{
    /// <summary>
    /// Shortcuts to the host's system instances.
    /// </summary>
    internal static class SystemInstances
    {
        public static IEngine Engine => ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEngine>();
    }
}
