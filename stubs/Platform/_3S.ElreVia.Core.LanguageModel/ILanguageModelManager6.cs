// Stand-in for the host platform: a later version of the language model manager's interface.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager6 : ILanguageModelManager
    {
    }
}
