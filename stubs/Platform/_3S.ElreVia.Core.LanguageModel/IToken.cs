// Stand-in for the host platform: a token of the IEC scanner and its kind.
namespace _3S.ElreVia.Core.LanguageModel
{
    public enum TokenType
    {
        EndOfText,
        Eof = EndOfText,
        EOF = EndOfText,
        Identifier,
        Keyword,
        DirectVariableToken,
        Literal,
        Operator
    }

    public interface IToken
    {
        TokenType Type { get; }
    }

    public interface ILanguageModelScanner
    {
        /// <summary>Reads the next token; returns its length.</summary>
        int GetNext(out IToken token);

        /// <summary>Reads the next token if it is of the type; returns its length, else 0.</summary>
        int Match(TokenType type, bool bSkipWhitespace, out IToken token);

        string GetTokenText(IToken token);
    }
}
