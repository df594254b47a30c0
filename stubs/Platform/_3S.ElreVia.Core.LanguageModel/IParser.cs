// Stand-in for the host platform: the IEC parser over a scanner's text.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IParser
    {
        /// <summary>Parses one operand: a literal or a variable.</summary>
        IExpression ParseOperand();

        /// <summary>Parses a type declaration.</summary>
        IType ParseTypeDeclaration();
    }

    public interface IParser2 : IParser
    {
        /// <summary>Parses a type: an elementary type, STRING(n)/WSTRING(n), or ARRAY [a..b, ...] OF type.</summary>
        ICompiledType ParseTypeDeclaration();
    }
}
