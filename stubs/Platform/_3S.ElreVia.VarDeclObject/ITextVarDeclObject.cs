// Stand-in for the host platform: a textual declaration part of a POU.
namespace _3S.ElreVia.VarDeclObject
{
    public interface ITextVarDeclObject : IVarDeclObject
    {
        _3S.ElreVia.TextDocument.ITextDocument TextDocument { get; }
    }
}
