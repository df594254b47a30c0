namespace ImportExport.Commands
{
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Shortcuts to the host's system instances.
    /// </summary>
    internal static class SystemInstances
    {
        /// <summary>
        /// Gets the engine.
        /// </summary>
        public static IEngine Engine
        {
            get { return ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEngine>(); }
        }
    }
}
