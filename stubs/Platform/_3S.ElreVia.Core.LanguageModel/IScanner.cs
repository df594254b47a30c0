// Stand-in for the host platform: the scanner of structured text with its older token reading,
// where keywords come as operators.
namespace _3S.ElreVia.Core.LanguageModel
{
    public enum Operator
    {
        None,
        Program,
        Function,
        FunctionBlock,
        Type
    }

    public interface IScanner : ILanguageModelScanner
    {
        TokenType GetNext(ref IToken token);

        Operator GetOperator(IToken token);

        string GetIdentifier(IToken token);
    }
}
