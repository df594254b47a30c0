// Stand-in for the host platform: a textual declaration part of a POU.
namespace _3S.ElreVia.VarDeclObject
{
    public interface ITextVarDeclObject : _3S.ElreVia.Core.Objects.IObject
    {
        _3S.ElreVia.TextDocument.ITextDocument TextDocument { get; }
    }
}
