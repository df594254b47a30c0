// Stand-in for the host platform: the textual declaration of a POU or variable list; its text is its declaration snippet.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.TextDocument;

namespace _3S.ElreVia.VarDeclObject
{
    [TypeGuid("{A9ED5B7E-75C5-4651-AF16-D2C27E98CB94}")]
    public class TextVarDeclObject : EmbeddedText, ITextVarDeclObject, ILanguageModelSnippetProvider
    {
        /// <summary>The text holds the name the owner had; the owner writes it again after a rename.</summary>
        public void HandleRenamed()
        {
        }

        public string GetDeclarationSnippet() => TextDocument.Text;

        public string GetImplementationSnippet() => null;
    }
}
