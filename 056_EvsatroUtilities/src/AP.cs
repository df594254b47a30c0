using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.LibManObject;
using System;
using _3S.ElreVia.Core;
#pragma warning disable 0169 // FxCop Bug: CA1823 - Dependencies mind define a Dispose-Method and therefore wrongly produce a CA1823 warning
#pragma warning disable 0414

namespace Evsatro.Utilities
{
    #region Dependencies

    /// <summary>
    /// Lists the outside dependencies of the library.
    /// This is simply a local mirror of the global application parameters.
    /// </summary>
    internal static class AP
    {
        /// <summary>
        /// The AP provider
        /// </summary>
        public static IDependencies Deps
        {
            // The first read builds Dependencies; the injection bag itself is only built when one
            // of its members is first used.
            get { return LazyDeps.Value; }
        }

        /// <summary>
        /// The Laziness provider
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();

        /// <summary>
        /// The Injection provider
        /// </summary>
        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();

        /// <summary>
        /// The Dependencies
        /// </summary>
        private class Dependencies : IDependencies
        {
            /// <summary>
            ///  System Engine
            /// </summary>
            public IEngine3 Engine
            {
                get
                {
                    // Each access goes through the shared provider, so the host's single engine
                    // instance is returned rather than a copy held here.
                    return LazyBag.Value.EngineProvider.Value;
                }
            }

            /// <summary>
            /// System Object Manager
            /// </summary>
            public IObjectManager5 ObjectMgr
            {
                get
                {
                    // Like Engine, this reads through the shared provider on every call instead of
                    // caching the manager in this class.
                    return LazyBag.Value.ObjectMgrProvider.Value;
                }
            }

            /// <summary>
            /// System Option Storage
            /// </summary>
            public IOptionStorage OptionStorage
            {
                get
                {
                    // Reads the option storage through the shared provider on every call.
                    return LazyBag.Value.OptionStorageProvider.Value;
                }
            }

            /// <summary>
            /// Managed Library Manager Object
            /// </summary>
            /// <returns></returns>
            public IManagedLibraryManager CreateManagedLibraryMgr()
            {
                // The provider is injected with Shared set to false, and Create is called on every
                // use, so each caller gets its own library manager instance.
                return LazyBag.Value.ManagedLibraryMgrProvider.Create();
            }
        }

        /// <summary>
        /// The Dependency container bag
        /// </summary>
        private class DependencyBag : IDependencyInjectable
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="DependencyBag"/> class.
            /// </summary>
            public DependencyBag()
            {
                // Fills the attributed provider properties of this bag. Until this constructor
                // returns they are null, which is why the bag is built lazily behind the
                // Dependencies getters.
                ComponentModel.Singleton.InjectDependencies(this, GetType());
            }

            #region IDependencies implementation

            /// <summary>
            ///  Gets the Engine provider.
            /// </summary>
            /// <value>
            /// The engine provider.
            /// </value>
            [InjectSingleInstance(Shared = true)]
            public ISharedSingleInstanceProvider<IEngine3> EngineProvider { get; private set; }

            /// <summary>
            /// Gets the Object Manager provider. 
            /// </summary>
            /// <value>
            /// The object manager provider.
            /// </value>
            [InjectSingleInstance(Shared = true)]
            public ISharedSingleInstanceProvider<IObjectManager5> ObjectMgrProvider { get; private set; }

            /// <summary>
            /// Gets the OptionStorage provider. 
            /// </summary>
            /// <value>
            /// The option storage provider.
            /// </value>
            [InjectSingleInstance(Shared = true)]
            public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

            /// <summary>
            /// Gets the managed library manager provider.
            /// </summary>
            /// <value>
            /// The managed lib mgr provider.
            /// </value>
            [InjectSingleInstance(Shared = false)]
            public ISingleInstanceProvider<IManagedLibraryManager> ManagedLibraryMgrProvider { get; private set; }

            #endregion

            /// <summary>
            /// Injections the complete.
            /// </summary>
            public void InjectionComplete()
            { }
        }
    }

    #endregion
}
