// Stand-in for the host platform: the operators of IEC expressions the scanner reads, and the
// declaration keywords its older token reading gives as operators.
namespace _3S.ElreVia.Core.LanguageModel
{
    public enum Operator
    {
        None,
        Plus,
        Minus,
        Mul,
        Div,
        Program,
        Function,
        FunctionBlock,
        Type,
        PersistentVarsListOpen,
        POU_PROGRAM = Program,
        POU_FUNCTION_BLOCK = FunctionBlock,
        POU_FUNCTION = Function,
        POU_METHOD,
        _Function = Function,
        _Action,
        Configuration,
        EventFB,
        Struct
    }
}
