// Stand-in for the host platform: turns a text document into the source the language model scans.
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.STSnippetProvider
{
    public interface ISTSnippetProvider
    {
        string GetLanguageModelSnippet(ITextDocument textDocument, IScanner scanner);
    }
}
