// Stand-in for the host platform: an object that gives the compiler its language model.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelProvider
    {
        string GetLanguageModel();
    }
}
