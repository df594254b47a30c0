using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.LibManObject;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Static access point of the visualisation plug-in to the environment's services. Every member
    /// goes through the lazily built DependencyBag, so the first access performs the injection for
    /// all of them.
    /// </summary>
    static class APEnvironment
    {
        public static ICompilerVersionManager6 CompilerVersionMgr { get { return s_bag.Value.CompilerVersionMgrProvider.Value; } }

        public static IEngine9 Engine { get { return s_bag.Value.EngineProvider.Value; } }

        public static IObjectManager14 ObjectMgr { get { return s_bag.Value.ObjectMgrProvider.Value; } }

        public static IMessageStorage MessageStorage { get { return s_bag.Value.MessageStorageProvider.Value; } }

        public static IMessageCategory VisualMessageCategory { get { return s_bag.Value.VisualMessageCategoryProvider.Value; } }

        public static ILibraryLoader8 LibraryLoader { get { return s_bag.Value.LibraryLoaderProvider.Value; } }

        public static IManagedLibraryManager ManagedLibraryMgr { get { return s_bag.Value.ManagedLibraryMgrProvider.Value; } }

        static System.Lazy<DependencyBag> s_bag = new System.Lazy<DependencyBag>(() => new DependencyBag());
    }
}
