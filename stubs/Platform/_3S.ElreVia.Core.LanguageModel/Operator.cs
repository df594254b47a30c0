// Stand-in for the host platform: the operators of IEC expressions the scanner reads.
namespace _3S.ElreVia.Core.LanguageModel
{
    public enum Operator
    {
        None,
        Plus,
        Minus,
        Mul,
        Div,
        PersistentVarsListOpen
    }
}
