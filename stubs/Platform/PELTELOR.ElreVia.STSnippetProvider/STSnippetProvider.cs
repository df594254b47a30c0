// Stand-in for the host platform: gives the language model the source of a text document, each line
// carrying its line id, so that parsed positions name the document's lines.
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.STSnippetProvider
{
    [TypeGuid("{A74FEBE2-C68C-48be-868E-A2DBD099AD27}")]
    public class STSnippetProvider : ISTSnippetProvider
    {
        public string GetLanguageModelSnippet(ITextDocument textDocument, IScanner scanner)
        {
            return LanguageModelManager.Snippet(textDocument);
        }
    }
}
