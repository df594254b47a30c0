// Stand-in for the host platform: the textual declaration of a POU.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.VarDeclObject
{
    public class TextVarDeclObject : ITextVarDeclObject
    {
        public IMetaObject MetaObject { get; set; }

        public _3S.ElreVia.TextDocument.ITextDocument TextDocument { get; } = new _3S.ElreVia.TextDocument.TextDocument();
    }
}
