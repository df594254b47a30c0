/*
 * Gives the part its host services through one static access point. Reading Deps only creates a
 * Dependencies object. The first read of one of its members creates the DependencyBag, whose
 * constructor asks the component model to inject the providers. Each member then asks its provider
 * for the shared instance. The Lazy fields use the default thread-safe mode, so the bag and its
 * injection run once even when threads race.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Views;

namespace License
{
    /// <summary>
    /// Access point of the part's host services; injection runs on the first read of a member.
    /// </summary>
    internal static class AP
    {
        public static IDependencies Deps => LazyDeps.Value;

        /// <summary>
        /// Creating this object injects nothing, because its members reach the bag only when they
        /// are read.
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();
        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();

        private class Dependencies : IDependencies
        {
            public IEngine3 Engine => LazyBag.Value.EngineProvider.Value;
            public IWinFormWrapper FrameForm => LazyBag.Value.FrameFormProvider.Value;
            public ILicenseInfo LicenseInfo => LazyBag.Value.LicenseInfoProvider.Value;
            public IObjectManager ObjectMgr => LazyBag.Value.ObjectMgrProvider.Value;
            public IOptionStorage OptionStorage => LazyBag.Value.OptionStorageProvider.Value;
        }

        /// <summary>
        /// The frame is optional: without a window (the console mode) there is none.
        /// </summary>
        private class DependencyBag : IDependencyInjectable
        {
            /// <summary>
            /// Injection runs inside the constructor, so the bag's properties are filled before the
            /// Lazy hands out the bag.
            /// </summary>
            public DependencyBag() => ComponentModel.Singleton.InjectDependencies(this, GetType());

            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IEngine3> EngineProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = true)] public ISharedSingleInstanceProvider<IWinFormWrapper> FrameFormProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<ILicenseInfo> LicenseInfoProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

            /// <summary>
            /// Left empty: nothing has to run once the providers are set.
            /// </summary>
            public void InjectionComplete()
            {
            }
        }
    }
}
