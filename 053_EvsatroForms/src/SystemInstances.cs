/*
 * Static shortcuts to four core services that forward each read to AP. Each getter runs on every
 * access, so nothing is cached here.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;

namespace Evsatro.Forms
{
    static class SystemInstances
    {
        public static IEngine Engine { get { return AP.Engine; } }
        public static ILanguageModelManager LanguageModelMgr { get { return AP.LanguageModelMgr; } }
        public static IObjectManager ObjectMgr { get { return AP.ObjectMgr; } }
        public static IOnlineManager OnlineMgr { get { return AP.OnlineMgr; } }
    }
}
