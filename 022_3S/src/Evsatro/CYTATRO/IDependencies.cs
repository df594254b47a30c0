/*
 * Exposes six getter-only services, from the engine and object manager to the online and
 * target-settings managers, so CYTATRO code reaches all of them through one interface.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.TargetSettings;

namespace Evsatro.CYTATRO
{
    internal interface IDependencies
    {
        IEngine3 Engine { get; }
        ILanguageModelManager LanguageModelMgr { get; }
        IMessageStorage MessageStorage { get; }
        IObjectManager6 ObjectMgr { get; }
        IOnlineManager OnlineMgr { get; }
        ITargetSettingsManager TargetSettingsMgr { get; }

    }
}
