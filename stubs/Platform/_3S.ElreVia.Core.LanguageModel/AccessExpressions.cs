// Stand-in for the host platform: the expression of a member of a structure, an expression's
// resolved identifier, and a user-defined type by its name (IVariableExpression is in IExpression.cs).
namespace _3S.ElreVia.Core.LanguageModel
{
    /// <summary>A member access: Left.Right.</summary>
    public interface ICompoAccessExpression : IExpression
    {
        IExpression Left { get; }

        IExpression Right { get; }
    }

    public interface IExpression6 : IExpression
    {
        /// <summary>What the expression's identifier was resolved to; null when it is not resolved.</summary>
        IIdentifierInfo IdentifierInfo { get; }
    }

    public interface IIdentifierInfo
    {
        ISignature Signature { get; }
    }

    /// <summary>A user-defined type (structure, function block, ...), named by an expression.</summary>
    public interface IUserdefType2 : ICompiledType
    {
        IExpression NameExpression { get; }
    }
}
