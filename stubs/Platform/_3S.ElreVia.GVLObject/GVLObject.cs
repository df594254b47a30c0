// Stand-in for the host platform: a global variable list, whose declaration is a text document.
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.VarDeclObject;

namespace _3S.ElreVia.GVLObject
{
    public class GVLObject : IGVLObject, ITextVarDeclObject
    {
        public IMetaObject MetaObject { get; set; }

        public _3S.ElreVia.TextDocument.ITextDocument TextDocument { get; } = new _3S.ElreVia.TextDocument.TextDocument();
    }
}
