/*
 * Gives static access to six host services through one DependencyBag built on the first property
 * read. The bag's constructor has the component model inject shared single-instance providers into
 * its marked properties, and each accessor returns that provider's Value. Lazy<T> is thread-safe
 * by default, so concurrent first reads still build only one bag. The controller type GUID is read
 * once from the TypeGuid attribute of ProfibusConfigController during type initialization.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>
    /// The host services this plug-in uses, from one dependency bag that is filled on first use.
    /// </summary>
    static class APEnvironment
    {
        /// <summary>
        /// Creating the bag triggers injection, so it is delayed until a service is first needed.
        /// </summary>
        static readonly Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());

        public static IMessageServiceWithKeys MessageService { get { return s_bag.Value.MessageServiceProvider.Value; } }
        public static IOnlineManager8 OnlineMgr { get { return s_bag.Value.OnlineMgrProvider.Value; } }
        public static IDeviceManager DeviceMgr { get { return s_bag.Value.DeviceMgrProvider.Value; } }
        public static IObjectManager ObjectMgr { get { return s_bag.Value.ObjectMgrProvider.Value; } }
        public static IEngine Engine { get { return s_bag.Value.EngineProvider.Value; } }
        public static ILanguageModelManager LanguageModelMgr { get { return s_bag.Value.LanguageModelMgrProvider.Value; } }

        /// <summary>The controller's type GUID; the device manager keeps its messages under it.</summary>
        public static readonly Guid ProfibusConfigControllerTypeGuid =
            ((TypeGuidAttribute)Attribute.GetCustomAttribute(typeof(ProfibusConfigController), typeof(TypeGuidAttribute))).Guid;
    }

    class DependencyBag : IDependencyInjectable
    {
        public DependencyBag()
        {
            // Fills every property marked InjectSingleInstance; their setters are private, so only
            // this injection assigns them.
            ComponentModel.Singleton.InjectDependencies(this, GetType());
        }

        /// <summary>
        /// Empty: the providers need no further setup once injected.
        /// </summary>
        public void InjectionComplete() { }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOnlineManager8> OnlineMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceManager> DeviceMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelManager> LanguageModelMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceProvider { get; private set; }
    }
}
