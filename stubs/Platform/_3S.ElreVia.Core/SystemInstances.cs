// Stand-in for the host platform: shortcuts to the system instances the component manager created.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Core
{
    public static partial class SystemInstances
    {
        public static IEngine Engine => ComponentManager.Singleton.GetSystemInstance<IEngine>();

        public static IMessageStorage MessageStorage => ComponentManager.Singleton.GetSystemInstance<IMessageStorage>();

        public static IMessageService MessageService => Engine.MessageService;

        public static IOptionStorage OptionStorage => ComponentManager.Singleton.GetSystemInstance<IOptionStorage>();

        public static IObjectManager ObjectMgr => ComponentManager.Singleton.GetSystemInstance<IObjectManager>();

        /// <summary>The frame's window; a console run's (--noUI) is made when first asked for and never shown.</summary>
        public static IWinFormWrapper FrameForm => Engine.Frame as IWinFormWrapper;

        public static LanguageModel.ILanguageModelManager LanguageModelMgr => ComponentManager.Singleton.GetSystemInstance<LanguageModel.ILanguageModelManager>();

        public static TargetSettings.ITargetSettingsManager TargetSettingsMgr => ComponentManager.Singleton.GetSystemInstance<TargetSettings.ITargetSettingsManager>();

        public static Online.IOnlineManager OnlineMgr => ComponentManager.Singleton.GetSystemInstance<Online.IOnlineManager>();
    }
}
