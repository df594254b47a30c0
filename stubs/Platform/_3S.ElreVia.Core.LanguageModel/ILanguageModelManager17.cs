// Stand-in for the host platform: the language model manager.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelManager17 : ILanguageModelManager15
    {
    }
}
