// Stand-in for the host platform: hands the IEC text editor the text document of the object it edits.
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.IECTextEditor
{
    public interface ITextDocumentProvider
    {
        ITextDocument GetTextDocument(IObject obj);
    }
}
