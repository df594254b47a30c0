// Stand-in for the host platform: the lexical scanner of structured text, its tokens and their kinds.
namespace _3S.ElreVia.Core.LanguageModel
{
    public enum TokenType
    {
        Eof,
        Identifier,
        Operator,
        Literal
    }

    public enum Operator
    {
        None,
        Program,
        Function,
        FunctionBlock,
        Type,
        Var,
        EndVar
    }

    public interface IToken
    {
        TokenType Type { get; }
    }

    public interface IScanner
    {
        TokenType GetNext(ref IToken token);

        Operator GetOperator(IToken token);

        string GetIdentifier(IToken token);
    }
}
