// Stand-in for the host platform: a token of the IEC scanner and its kind.
namespace _3S.ElreVia.Core.LanguageModel
{
    /// <summary>A token's kind; a literal carries its literal kind with it (an integer is Literal | IntegerLiteral).</summary>
    [System.Flags]
    public enum TokenType
    {
        None = 0,
        EndOfText = 0x1,
        Null = EndOfText,
        Eof = EndOfText,
        EOF = EndOfText,
        Identifier = 0x2,
        Keyword = 0x4,
        DirectVariableToken = 0x8,
        Literal = 0x10,
        Operator = 0x20,
        IntegerLiteral = 0x40,
        RealLiteral = 0x80,
        KeBuL = 0x100,
        String = 0x200,
        Comma = 0x400,
        Integer = Literal | IntegerLiteral,
        /// <summary>The kind 048's POU-name check matches a new POU's name with: an identifier.</summary>
        LIB = Identifier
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
