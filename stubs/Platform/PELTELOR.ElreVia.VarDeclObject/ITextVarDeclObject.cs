// Stand-in for the host platform: a declaration written as text.
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.VarDeclObject
{
    public interface ITextVarDeclObject : IObject
    {
        ITextDocument TextDocument { get; }
    }
}
