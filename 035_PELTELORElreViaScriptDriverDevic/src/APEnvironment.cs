/*
 * Gives the device scripting code static access to host services. Every property goes through
 * s_bag, a Lazy DependencyBag, so the first read of any property builds the bag, and its
 * constructor has the component model fill all provider properties at once; later reads reuse the
 * same bag. Each property then reads its provider's Value on every call, so APEnvironment itself
 * stores no service. The same bag serves engine, object, online, device, target settings, script
 * and language model access alike.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.TargetSettings;
using PELTELOR.ElreVia.ScriptEngine;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>
    /// Static access point to the host services the device scripting API uses. Each property reads
    /// its provider on every call.
    /// </summary>
    internal static class APEnvironment
    {
        public static IEngine Engine
        {
            get { return s_bag.Value.EngineProvider.Value; }
        }

        public static IObjectManager ObjectMgr
        {
            get { return s_bag.Value.ObjectMgrProvider.Value; }
        }

        public static IOnlineManager OnlineMgr
        {
            get { return s_bag.Value.OnlineMgrProvider.Value; }
        }

        public static IDeviceRepository DeviceRepository
        {
            get { return s_bag.Value.DeviceRepositoryProvider.Value; }
        }

        public static ITargetSettingsManager TargetSettingsMgr
        {
            get { return s_bag.Value.TargetSettingsMgrProvider.Value; }
        }

        public static IScriptEngine ScriptEngine
        {
            get { return s_bag.Value.ScriptEngineProvider.Value; }
        }

        public static IScriptDriverProjects ScriptDriverProjects
        {
            get { return s_bag.Value.ScriptDriverProjectsProvider.Value; }
        }

        /// <summary>
        /// A multiple-instances provider: Value yields every adorner the component model supplied,
        /// not just one.
        /// </summary>
        public static IEnumerable<IHiddenObjectAdorner> HiddenObjectAdorners
        {
            get { return s_bag.Value.HiddenObjectAdornersProvider.Value; }
        }

        public static ILanguageModelManager LanguageModelMgr
        {
            get { return s_bag.Value.LanguageModelMgrProvider.Value; }
        }

        /// <summary>
        /// Lazy with a value factory runs the factory once, even when first reads race. If the
        /// DependencyBag constructor throws, Lazy keeps that exception and throws it again on every
        /// later read of any property.
        /// </summary>
        static readonly Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());
    }

    /// <summary>
    /// Holds the providers filled in by the component model.
    /// </summary>
    internal class DependencyBag : IDependencyInjectable
    {
        /// <summary>
        /// Injection is done against this object and its runtime type, filling the attributed
        /// provider properties below through their private setters.
        /// </summary>
        public DependencyBag()
        {
            ComponentModel.Singleton.InjectDependencies(this, GetType());
        }

        /// <summary>
        /// There is nothing to do after injection; providers are only read when an APEnvironment
        /// property asks for them.
        /// </summary>
        public void InjectionComplete()
        {
        }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }

        /// <summary>
        /// Optional, unlike EngineProvider or ObjectMgrProvider, which carry no Optional flag.
        /// </summary>
        [InjectSingleInstance(Optional = true, Shared = true)]
        public ISharedSingleInstanceProvider<IOnlineManager> OnlineMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceRepository> DeviceRepositoryProvider { get; private set; }

        [InjectSingleInstance(Optional = true, Shared = true)]
        public ISharedSingleInstanceProvider<ITargetSettingsManager> TargetSettingsMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IScriptEngine> ScriptEngineProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IScriptDriverProjects> ScriptDriverProjectsProvider { get; private set; }

        /// <summary>
        /// The only multiple-instances injection here; it backs the HiddenObjectAdorners
        /// enumeration.
        /// </summary>
        [InjectMultipleInstances(Optional = true, Shared = true)]
        public ISharedMultipleInstancesProvider<IHiddenObjectAdorner> HiddenObjectAdornersProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelManager> LanguageModelMgrProvider { get; private set; }
    }
}
