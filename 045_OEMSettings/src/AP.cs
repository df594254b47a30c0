/*
 * Lazily resolves the settings manager and the settings loaders through the host's injection. The
 * DependencyBag, whose constructor runs the injection, is built on the first read of either member
 * of Deps, not when Deps itself is read.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.ComponentModel;

namespace OEMSettings
{
    /// <summary>
    /// Access point of the part's services; injection runs on the first read of a member.
    /// </summary>
    internal static class AP
    {
        public static IDependencies Deps => LazyDeps.Value;

        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();
        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();

        private class Dependencies : IDependencies
        {
            public IOEMSettingsManager OEMSettingsManager => LazyBag.Value.OEMSettingsManagerProvider.Value;
            /// <summary>
            /// Create runs on every read, so each enumeration of the loaders asks the provider for
            /// instances again. The loaders are optional, so there may be none.
            /// </summary>
            public IEnumerable<IOEMSettingsLoader> OEMSettingsLoaders => LazyBag.Value.OEMSettingsLoadersProvider.Create();
        }

        private class DependencyBag : IDependencyInjectable
        {
            public DependencyBag() => ComponentModel.Singleton.InjectDependencies(this, GetType());

            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IOEMSettingsManager> OEMSettingsManagerProvider { get; private set; }
            [InjectMultipleInstances(Shared = false, Optional = true)] public IMultipleInstancesProvider<IOEMSettingsLoader> OEMSettingsLoadersProvider { get; private set; }

            public void InjectionComplete()
            {
            }
        }
    }
}
