using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Components;

namespace SafetySupport
{
    /// <summary>
    /// Provides Plugin lifetime related objects.
    /// </summary>
    public static class Plugin
    {
        /// <summary>
        /// This class will be removed in the next release of the Safety Support Plugin.
        /// Use the CODESYS dependency injection pattern by including instances of the various objects as dependencies.
        /// Please note that you must add the depended on objects to your IDependencies object in your Plugin.cs file.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "TODO: Fix and remove this when possible.")]
        [System.Obsolete("This approach is obsolete. Use the CODESYS dependency injection pattern by including `IObjectsImportedManager` in the `IDependencies` interfaces.")]
        public static class AP
        {
            /// <summary>
            /// Gets a reference to the <see cref="IObjectsImportedManager"/> global component manager instance.
            /// </summary>
            public static IObjectsImportedManager ObjectsImported =>
                ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable<IObjectsImportedManager>() ?
                ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IObjectsImportedManager>() :
                null;
        }
    }
}
