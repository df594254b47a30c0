// Stand-in for the host platform: more shortcuts to the system instances (the language model manager).
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core
{
    public static partial class SystemInstances
    {
        public static ILanguageModelManager LanguageModelMgr => ComponentManager.Singleton.GetSystemInstance<ILanguageModelManager>();
    }
}
