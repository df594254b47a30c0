// Stand-in for the host platform: the language model utilities service: its pre-compile utilities.
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.LanguageModelUtilities
{
    [TypeGuid("{a32f26d7-3f8e-43b7-abf6-2f714e37d9fe}")]
    public class LanguageModelUtilities : ILanguageModelUtilities
    {
        public IPreCompileUtilities PreCompileUtils { get; } = new PreCompileUtilities();
    }
}
