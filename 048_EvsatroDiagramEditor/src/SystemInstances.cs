/*
 * Static access point to host services used across the editor: each property reads a member of AP
 * on every access and caches nothing. The object manager exposed here raises the ObjectModified,
 * ObjectAdded and ObjectRemoving events that the PROFIBUS redundancy handlers subscribe to. Engine
 * supplies the primary project they check.
 */
using _3S.ElreVia.Core.Compiler;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.LanguageModel;

namespace Evsatro.DiagramEditor
{        
    internal static class SystemInstances
    {
        public static IEngine Engine
        {
            get
            {
                return AP.Engine;
            }
        }

        public static IWinFormWrapper FrameForm
        {
            get
            {
                return AP.FrameForm;
            }
        }

        public static ILanguageModelManager LanguageModelMgr
        {
            get
            {
                // The only property that casts; if the value does not implement
                // ILanguageModelManager, the read throws InvalidCastException.
                return (ILanguageModelManager)AP.LanguageModelMgr;
            }
        }

        public static IMessageServiceWithKeys MessageService
        {
            get
            {
                // Exposed as MessageService but typed as, and read from, the keyed message
                // service.
                return AP.MessageServiceWithKeys;
            }
        }

        public static IMessageStorage MessageStorage
        {
            get
            {
                return AP.MessageStorage;
            }
        }

        public static IObjectManager ObjectMgr
        {
            get
            {
                return AP.ObjectMgr;
            }
        }

        public static IOnlineManager OnlineMgr
        {
            get
            {
                return AP.OnlineMgr;
            }
        }

        public static IOptionStorage OptionStorage
        {
            get
            {
                return AP.OptionStorage;
            }
        }

        public static ITargetSettingsManager TargetSettingsMgr
        {
            get
            {
                return AP.TargetSettingsMgr;
            }
        }
    }        
}
