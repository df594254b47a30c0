using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.LibManObject;

namespace Evsatro.CYTATRO
{
    /// <summary>
    /// The host services under the names the editor pages and the online services use; each is
    /// read through <see cref="AP.Deps"/>.
    /// </summary>
    internal static class APEnvironment
    {
        public static IEngine3 Engine => AP.Deps.Engine;

        public static ILanguageModelManager LanguageModelMgr => AP.Deps.LanguageModelMgr;

        public static IMessageService MessageService => AP.Deps.Engine.MessageService;

        public static IMessageStorage MessageStorage => AP.Deps.MessageStorage;

        public static IObjectManager6 ObjectMgr => AP.Deps.ObjectMgr;

        public static IOnlineManager OnlineMgr => AP.Deps.OnlineMgr;

        /// <summary>The slave state, file (FoE) and EEPROM services of the EtherCAT plug-in.</summary>
        public static _3S.ElreVia.Ethercat.EthercatService EthercatService { get; } = new _3S.ElreVia.Ethercat.EthercatService();

        public static ILibraryLoader8 LibraryLoader => (ILibraryLoader8)ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ILibraryLoader>();
    }
}
