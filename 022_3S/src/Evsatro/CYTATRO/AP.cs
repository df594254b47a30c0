using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Core.Views;

namespace Evsatro.CYTATRO
{
    /// <summary>
    /// Static access point to the plug-in's injected services. The bag is built on first use, so
    /// the types can be loaded before the component model is ready.
    /// </summary>
    internal static class AP
    {
        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();

        /// <summary>The services of the host, read through the bag on every call.</summary>
        public static class Deps
        {
            public static IEngine3 Engine => LazyBag.Value.EngineProvider.Value;

            public static ILanguageModelManager LanguageModelMgr => LazyBag.Value.LanguageModelMgrProvider.Value;

            public static IMessageStorage MessageStorage => LazyBag.Value.MessageStorageProvider.Value;

            public static IObjectManager6 ObjectMgr => (IObjectManager6)LazyBag.Value.ObjectMgrProvider.Value;

            public static IOnlineManager OnlineMgr => LazyBag.Value.OnlineMgrProvider.Value;

            public static ITargetSettingsManager TargetSettingsMgr => LazyBag.Value.TargetSettingsManagerProvider.Value;
        }

        public static IEngine3 Engine => Deps.Engine;

        public static IWinFormWrapper FrameForm => LazyBag.Value.FrameFormProxy.FrameForm;

        public static ILanguageModelManager LanguageModelMgr => Deps.LanguageModelMgr;

        public static IMessageStorage MessageStorage => Deps.MessageStorage;

        public static IObjectManager ObjectMgr => Deps.ObjectMgr;

        public static IOnlineManager OnlineMgr => Deps.OnlineMgr;

        public static ITargetSettingsManager TargetSettingsMgr => Deps.TargetSettingsMgr;

        /// <summary>One new instance of every registered address allocation service.</summary>
        public static IEnumerable<IAddressAllocation> CreateAddressAllocations()
        {
            return LazyBag.Value.AddressAllocationProviders.Create();
        }
    }
}
