// Stand-in for the host platform: the language model utilities service.
namespace _3S.ElreVia.LanguageModelUtilities
{
    public interface ILanguageModelUtilities
    {
        IPreCompileUtilities PreCompileUtils { get; }
    }
}
