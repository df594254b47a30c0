// Stand-in for the host platform: a part that hands the language model manager generated code as a
// structured language model, built with the builder the manager gives it.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IStructuredLanguageModelProvider : ILanguageModelProvider
    {
        ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder);
    }
}
