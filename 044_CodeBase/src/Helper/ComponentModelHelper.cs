using _3S.ElreVia.Core.ComponentModel;

namespace CodeBase.Helper
{
    /// <summary>
    /// Shortcut to the component model's dependency injection for the plug-ins' dependency bags.
    /// </summary>
    public static class ComponentModelHelper
    {
        /// <summary>
        /// Fills the injectable properties of the bag from the registered classes, then the bag's
        /// InjectionComplete runs.
        /// </summary>
        public static void InjectDependencies(IDependencyInjectable bag)
        {
            ComponentModel.Singleton.InjectDependencies(bag, bag.GetType());
        }
    }
}
