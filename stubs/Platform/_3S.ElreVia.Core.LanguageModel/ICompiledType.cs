// Stand-in for the host platform: a parsed IEC type, its size, base type and array dimensions.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IType
    {
        TypeClass Class { get; }
    }

    /// <summary>A REFERENCE TO type, of the type it refers to.</summary>
    public interface IReferenceType : IType
    {
        IType Base { get; }
    }

    public interface IArrayType : ICompiledType
    {
        IArrayDimension[] Dimensions { get; }
    }

    public interface IArrayDimension
    {
        IExpression LowerBorder { get; }

        IExpression UpperBorder { get; }
    }

    public interface ILiteralExpression : IExpression
    {
        long LongValue { get; }
    }
}
