// Stand-in for the host platform: the structured-text implementation of a POU; its text is its implementation snippet.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.TextDocument;

namespace _3S.ElreVia.STObject
{
    [TypeGuid("{3B83B776-FB25-43b8-99F2-3C507C9143FC}")]
    public class STImplementationObject : EmbeddedText, ISTImplementationObject, ILanguageModelSnippetProvider
    {
        public string GetDeclarationSnippet() => null;

        public string GetImplementationSnippet() => TextDocument.Text;
    }
}
