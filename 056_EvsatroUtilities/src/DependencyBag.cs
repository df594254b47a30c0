/*
 * Declares provider slots that attribute-driven injection fills in. The engine, message storage,
 * object manager and option storage providers are marked Shared. The managed library manager
 * provider is not.
 */
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Options;

namespace Evsatro.Utilities
{
    internal class DependencyBag : IDependencyInjectable
    {
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

        /// <summary>
        /// Unlike the four providers above, this attribute leaves Shared unset.
        /// </summary>
        [InjectSingleInstance]
        public ISingleInstanceProvider<IManagedLibraryManager> ManagedLibraryMgrProvider { get; private set; }

        #region IDependencyInjectable Members

        /// <summary>
        /// IDependencyInjectable requires this method, but the body is empty, so nothing runs once
        /// the providers are set.
        /// </summary>
        public void InjectionComplete() { }
        #endregion
    }
}
