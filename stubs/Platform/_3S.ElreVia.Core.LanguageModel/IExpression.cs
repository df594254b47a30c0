// Stand-in for the host platform: an expression of the language model and its type.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ICompiledType : IType
    {
        /// <summary>The element type of an array; an elementary type is its own base type.</summary>
        ICompiledType BaseType { get; }

        /// <summary>The size in bytes.</summary>
        int Size(object scope);
    }

    /// <summary>A node of the syntax tree; its text is its ToString().</summary>
    public interface IExprement
    {
    }

    public interface IExpression : IExprement
    {
        ICompiledType Type { get; }
    }

    /// <summary>An operand that names a variable.</summary>
    public interface IVariableExpression : IExpression
    {
        string Name { get; }

        /// <summary>The id of the signature the variable is declared in, as the compile resolved it.</summary>
        int SignatureId { get; }
    }
}
