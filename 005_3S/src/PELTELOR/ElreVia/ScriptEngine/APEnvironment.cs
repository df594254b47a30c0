using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Views;
using PELTELOR.ElreVia.ScriptEngine.OEMCustomization;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>
    /// Static access point to the host services the script engine uses. Each property reads its
    /// provider on every call.
    /// </summary>
    internal static class APEnvironment
    {
        public static IEngine Engine
        {
            get { return s_bag.Value.EngineProvider.Value; }
        }

        public static IMessageStorage MessageStorage
        {
            get { return s_bag.Value.MessageStorageProvider.Value; }
        }

        /// <summary>The engine's message service; it is replaced in console mode, so it is read from the engine each time.</summary>
        public static IMessageService5 MessageService
        {
            get { return (IMessageService5)Engine.MessageService; }
        }

        public static IWinFormWrapper FrameForm
        {
            get { return s_bag.Value.FrameFormProxy.FrameForm; }
        }

        public static IScriptEngine ScriptEngine
        {
            get { return s_bag.Value.ScriptEngineProvider.Value; }
        }

        public static IEnumerable<IScriptDriver> ScriptDrivers
        {
            get { return s_bag.Value.ScriptDriversProvider.Value; }
        }

        public static IEnumerable<IScriptEngineOEMCustomization> ScriptEngineOEMCustomization
        {
            get { return s_bag.Value.ScriptEngineOEMCustomizationProvider.Value; }
        }

        /// <summary>
        /// The bag is built on first use of any member, once the host can supply these services.
        /// </summary>
        static readonly Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());
    }

    /// <summary>
    /// Holds the providers filled in by the component model.
    /// </summary>
    internal class DependencyBag : IDependencyInjectable
    {
        public DependencyBag()
        {
            ComponentModel.Singleton.InjectDependencies(this, GetType());
        }

        public void InjectionComplete()
        {
        }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IScriptEngine> ScriptEngineProvider { get; private set; }

        [InjectMultipleInstances(Shared = true)]
        public ISharedMultipleInstancesProvider<IScriptDriver> ScriptDriversProvider { get; private set; }

        [InjectMultipleInstances(Optional = true, Shared = true)]
        public ISharedMultipleInstancesProvider<IScriptEngineOEMCustomization> ScriptEngineOEMCustomizationProvider { get; private set; }

        [InjectFrameForm]
        public IWinFormWrapperProxy FrameFormProxy { get; private set; }
    }
}
