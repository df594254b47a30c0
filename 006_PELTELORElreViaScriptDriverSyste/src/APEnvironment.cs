using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.ScriptDriverSystem
{
    /// <summary>
    /// Static access point to the host services the `system` object uses. Each property reads its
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

        public static IObjectManager ObjectMgr
        {
            get { return s_bag.Value.ObjectMgrProvider.Value; }
        }

        public static IWinFormWrapper FrameForm
        {
            get { return s_bag.Value.FrameFormProxy.FrameForm; }
        }

        /// <summary>The engine's message service; it is replaced in console mode, so it is read from the engine each time.</summary>
        public static IMessageService MessageService
        {
            get { return Engine.MessageService; }
        }

        /// <summary>One instance of every registered message category.</summary>
        public static IEnumerable<IMessageCategory> MessageCategories
        {
            get { return s_bag.Value.MessageCategoriesProvider.Value; }
        }

        /// <summary>A new instance of the category registered under the guid, or null.</summary>
        public static IMessageCategory CreateMessageCategory(Guid categoryGuid)
        {
            return s_bag.Value.AnyMessageCategoryProvider.TryCreate(categoryGuid);
        }

        /// <summary>The class registered under the type guid, or null.</summary>
        public static Type TryGetType(Guid typeGuid)
        {
            return ComponentManager.Singleton.PlugInCache.GetType(typeGuid);
        }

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
        public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }

        [InjectMultipleInstances(Shared = true)]
        public ISharedMultipleInstancesProvider<IMessageCategory> MessageCategoriesProvider { get; private set; }

        [InjectAnyInstance]
        public IAnyInstanceProvider<IMessageCategory> AnyMessageCategoryProvider { get; private set; }

        [InjectFrameForm]
        public IWinFormWrapperProxy FrameFormProxy { get; private set; }
    }
}
