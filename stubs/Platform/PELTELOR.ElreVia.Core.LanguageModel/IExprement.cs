// Stand-in for the host platform: the syntax tree of the language model (expressions and statements).
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    /// <summary>A place in the source: line id, offset in the line and length.</summary>
    public interface ISourcePosition
    {
        long Position { get; }
        short PositionOffset { get; }
        short Length { get; }
        System.Guid ObjectGuid { get; }

        /// <summary>The line id with the offset in its low 16 bits.</summary>
        long PositionCombination { get; }
    }

    public interface IExprement
    {
        ISourcePosition Position { get; }
    }

    public interface IExpression : IExprement
    {
        /// <summary>Whether the expression is a literal.</summary>
        bool IsLiteral { get; }
    }

    public interface IStatement : IExprement
    {
    }

    public interface IVariableExpression : IExpression
    {
        string Name { get; }

        /// <summary>The type of the variable the name stands for, once typified (else null).</summary>
        IType Type { get; }

        /// <summary>The variable's index in its signature, once typified (else -1).</summary>
        int VariableId { get; }

        /// <summary>The id of the signature the variable is declared in, once typified (else -1).</summary>
        int SignatureId { get; }
    }

    public interface IVariableExpression2 : IVariableExpression
    {
        /// <summary>The variable the name stands for in the scope, or null.</summary>
        IVariable GetVariable(IPrecompileScope5 scope);

        /// <summary>The signature the variable is declared in (that of a POU the name names itself), or null.</summary>
        ISignature GetSignature(IPrecompileScope5 scope);
    }

    public interface INullExpression : IExpression
    {
    }

    public interface IAssignmentExpression : IExpression
    {
        IExpression LValue { get; }
        IExpression RValue { get; }
        ELementKind KindOf { get; }
    }

    public interface ICallExpression : IExpression
    {
        IExpression Callee { get; }
        IExpression Condition { get; }
        IAssignmentExpression[] InputAssigns { get; }
        IAssignmentExpression[] OutputAssigns { get; }
    }

    public interface ICompoAccessExpression : IExpression
    {
        IExpression Left { get; }
        IExpression Right { get; }
    }

    public interface IConversionExpression : IExpression
    {
        IExpression Exp { get; }
    }

    public interface INewExpression : IExpression
    {
        IExpression Count { get; }
    }

    public interface INewExpression2 : INewExpression
    {
        IEnumerable<IAssignmentExpression> FBInitParams { get; }
    }

    public interface ICastExpression : IExpression
    {
        IExpression Base { get; }
        IExpression ExprWithType { get; }
    }

    public interface IExpressionStatement : IStatement
    {
        IExpression Expr { get; }
    }

    public interface ISequenceStatement : IStatement
    {
        IStatement[] Statements { get; }

        void AddStatement(IStatement statement);
    }

    public interface ISequenceStatement3 : ISequenceStatement
    {
        IEnumerable<IStatement> StatementList { get; }
    }

    public interface IWhileStatement : IStatement
    {
        IExpression Condition { get; }
        IStatement Controlled { get; }
    }

    public interface IRepeatStatement : IStatement
    {
        IExpression Condition { get; }
        IStatement Controlled { get; }
    }

    public interface IForStatement : IStatement
    {
        IExpression Counter { get; }
        IExpression CounterStart { get; }
        IExpression UpperBound { get; }
        IExpression By { get; }
        IExpression Condition { get; }
        IStatement Controlled { get; }
    }

    public interface IElseIf : IExprement
    {
        IExpression Condition { get; }
        IStatement Controlled { get; }
    }

    public interface IIfStatement : IStatement
    {
        IExpression Condition { get; }
        IStatement IfThen { get; }
        IStatement IfElse { get; }
        IElseIf[] ElseIf { get; }
    }

    public interface IReturnStatement : IStatement
    {
        IExpression Condition { get; }
    }

    public interface IJumpStatement : IStatement
    {
        IExpression Condition { get; }
    }

    public interface ICaseLabel
    {
        IExpression[] cases { get; }
    }

    public interface ICase
    {
        ICaseLabel Label { get; }
        IStatement Controlled { get; }
    }

    public interface ICaseStatement : IStatement
    {
        IExpression Switch { get; }
        IStatement Else { get; }
        ICase[] Cases { get; }
    }

    public interface IPragmaIfStatement : IStatement
    {
        IExpression ConditionExpression { get; }
        IStatement IfThenStatement { get; }
        IStatement IfElseStatement { get; }
        IElseIf[] ElseIfs { get; }
    }

    public interface IPragmaAssertion : IStatement
    {
        IExpression ConditionExpression { get; }
    }

    public interface IVariableDeclarationStatement : IStatement
    {
        IExpression[] VariableNames { get; }
    }

    public interface IVariableDeclarationListStatement : IStatement
    {
        VarFlag Flags { get; }
        IVariableDeclarationStatement[] Declarations { get; }
    }

    public interface IPOUDeclarationStatement : IStatement
    {
        IVariableDeclarationListStatement[] DeclarationLists { get; }
    }
}
