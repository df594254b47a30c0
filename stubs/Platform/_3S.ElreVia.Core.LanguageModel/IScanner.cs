// Stand-in for the host platform: the IEC scanner with the readers of literal tokens.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IScanner : ILanguageModelScanner
    {
        /// <summary>Starts again on another text.</summary>
        void Initialize(string stText);

        /// <summary>An integer literal's value; overflow when it does not fit 64 bits, error when it is no integer.</summary>
        void GetInteger(IToken token, out ulong ulValue, out bool bOverflow, out Operator op, out bool bError);

        void GetReal(IToken token, out double dValue, out Operator op, out bool bError);

        bool GetBoolean(IToken token);

        Operator GetOperator(IToken token);

        /// <summary>The older form of GetNext: keywords come as operators, named by GetOperator.</summary>
        TokenType GetNext(ref IToken token);

        string GetIdentifier(IToken token);

        /// <summary>A direct address token's area, size and numbers (%IX3.2 gives Input, Bit, {3, 2}); incomplete when it is none.</summary>
        void GetDirectVariable(IToken token, out DirectVariableLocation location, out DirectVariableSize size, out int[] indices, out bool bIncomplete);
    }
}
