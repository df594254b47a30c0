// Stand-in for the host platform: a child object that adds implicit declarations to its parent's model.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IImplicitDeclarationSnippetProvider
    {
        string GetImplicitDeclarationSnippet();
    }
}
