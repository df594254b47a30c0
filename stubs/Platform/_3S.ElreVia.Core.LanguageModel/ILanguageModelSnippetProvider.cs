// Stand-in for the host platform: an embedded object that gives its part of the language model.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelSnippetProvider
    {
        string GetDeclarationSnippet();

        string GetImplementationSnippet();
    }
}
