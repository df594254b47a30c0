/*
 * Static access point to the engine and the target settings manager, resolved through the host's
 * dependency injection. There are two separate lazies: reading Deps only builds the small
 * Dependencies wrapper. The DependencyBag, whose constructor runs the injection, is built on the
 * first read of Engine or TargetSettingsMgr through that wrapper.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.TargetSettings;

namespace CodeBase
{
    /// <summary>
    /// Lists the outside dependencies of the library, reached through the host's injection.
    /// </summary>
    internal static class AP
    {
        /// <summary>
        /// A Lazy with no factory uses the parameterless constructor of Dependencies.
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();

        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();

        /// <summary>
        /// Gets the dependencies.
        /// </summary>
        public static IDependencies Deps
        {
            get { return LazyDeps.Value; }
        }

        /// <summary>
        /// Gets the engine's projects.
        /// </summary>
        public static IProjects Projects
        {
            // Each read goes through Deps.Engine, so it returns the engine's current Projects
            // rather than a stored one.
            get { return Deps.Engine.Projects; }
        }

        private class Dependencies : IDependencies
        {
            public IEngine Engine
            {
                get { return LazyBag.Value.EngineProvider.Value; }
            }

            public ITargetSettingsManager TargetSettingsMgr
            {
                get { return LazyBag.Value.TargetSettingsMgrProvider.Value; }
            }
        }

        private class DependencyBag : IDependencyInjectable
        {
            public DependencyBag()
            {
                // The bag is built once, so the injection runs once for the whole class.
                ComponentModel.Singleton.InjectDependencies(this, GetType());
            }

            [InjectSingleInstance(Shared = true)]
            public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

            [InjectSingleInstance(Shared = true)]
            public ISharedSingleInstanceProvider<ITargetSettingsManager> TargetSettingsMgrProvider { get; private set; }

            public void InjectionComplete()
            {
            }
        }
    }
}
