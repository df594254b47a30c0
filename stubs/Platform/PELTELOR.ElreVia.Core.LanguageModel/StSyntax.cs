// Stand-in for the host platform: the syntax tree nodes the structured text parser of the language model builds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public class SourcePosition : ISourcePosition
    {
        public SourcePosition(long lPosition, short sOffset, short sLength, Guid objectGuid)
        {
            Position = lPosition;
            PositionOffset = sOffset;
            Length = sLength;
            ObjectGuid = objectGuid;
        }

        public long Position { get; }
        public short PositionOffset { get; }
        public short Length { get; }
        public Guid ObjectGuid { get; }
        public long PositionCombination => (Position << 16) | (ushort)PositionOffset;

        /// <summary>The offset of the first character in the parsed source, without line id markers.</summary>
        internal int DocumentOffset { get; set; }
    }

    public abstract class StNode : IExprement
    {
        public ISourcePosition Position { get; internal set; }

        /// <summary>Whether the node is a literal.</summary>
        public virtual bool IsLiteral => false;

        internal int Start => ((SourcePosition)Position)?.DocumentOffset ?? -1;

        internal int End => Start + (Position?.Length ?? 0);

        /// <summary>The nodes this node is made of.</summary>
        internal virtual IEnumerable<StNode> Children => Enumerable.Empty<StNode>();
    }

    public class StVariableExpression : StNode, IVariableExpression2
    {
        public IVariable GetVariable(IPrecompileScope5 scope) => (scope as PrecompileScope)?.Find(Name, out _);

        public ISignature GetSignature(IPrecompileScope5 scope)
        {
            ISignature signature = null;
            (scope as PrecompileScope)?.Find(Name, out signature);
            return signature;
        }

        internal StVariableExpression(string stName) { Name = stName; }
        public string Name { get; }

        /// <summary>Set by the typifier (StTypifier).</summary>
        public IType Type { get; internal set; }
        public int VariableId { get; internal set; } = -1;
        public int SignatureId { get; internal set; } = -1;
        public override string ToString() => Name;
    }

    public class StLiteralExpression : StNode, ILiteralExpression
    {
        internal StLiteralExpression(string stText) { Text = stText; }
        public string Text { get; }

        /// <summary>The value as the language model builder reads the literal.</summary>
        public ILiteralValue LiteralValue => (new LanguageModelBuilder().ParseExpression(Text) as ILiteralExpression)?.LiteralValue;
        public override bool IsLiteral => true;
        public override string ToString() => Text;
    }

    public class StNullExpression : StNode, INullExpression
    {
        public override string ToString() => string.Empty;
    }

    public class StOperatorExpression : StNode, IOperatorExpression
    {
        private static readonly Dictionary<string, Operator> s_operators = new Dictionary<string, Operator>(StringComparer.OrdinalIgnoreCase)
        {
            { "+", Operator.Plus }, { "-", Operator.Minus }, { "*", Operator.Multiply }, { "/", Operator.Divide }, { "MOD", Operator.Mod },
            { "=", Operator.Equal }, { "<>", Operator.NotEqual }, { "<", Operator.Less }, { "<=", Operator.LessEqual }, { ">", Operator.Greater },
            { ">=", Operator.GreaterEqual }, { "AND", Operator.And }, { "OR", Operator.Or }, { "XOR", Operator.Xor }, { "NOT", Operator.Not },
        };

        internal StOperatorExpression(string stOperator, IExpression left, IExpression right) { OperatorText = stOperator; Left = left; Right = right; }
        public string OperatorText { get; }
        public IExpression Left { get; }
        public IExpression Right { get; }
        public Operator Op => s_operators[OperatorText];

        /// <summary>The right operand alone for a unary operator.</summary>
        public IExpression[] Operands => Left == null ? new[] { Right } : new[] { Left, Right };
        internal override IEnumerable<StNode> Children => new[] { Left, Right }.OfType<StNode>();
        public override string ToString() => Left == null ? OperatorText + " " + Right : Left + " " + OperatorText + " " + Right;
    }

    public class StCompoAccessExpression : StNode, ICompoAccessExpression
    {
        internal StCompoAccessExpression(IExpression left, IExpression right) { Left = left; Right = right; }
        public IExpression Left { get; }
        public IExpression Right { get; }
        internal override IEnumerable<StNode> Children => new[] { Left, Right }.OfType<StNode>();
        public override string ToString() => Left + "." + Right;
    }

    /// <summary>
    /// An assignment. In a call, "formal := value" has the formal parameter on the left; an output
    /// "formal => target" is kept as an assignment into the target (kind ELK_ASSIGN_IN), with the formal parameter
    /// on the right; a positional argument has a null expression on the left.
    /// </summary>
    public class StAssignmentExpression : StNode, IAssignmentExpression
    {
        internal StAssignmentExpression(IExpression lValue, IExpression rValue, ELementKind kind) { LValue = lValue; RValue = rValue; KindOf = kind; }
        public IExpression LValue { get; }
        public IExpression RValue { get; }
        public ELementKind KindOf { get; }
        internal override IEnumerable<StNode> Children => new[] { LValue, RValue }.OfType<StNode>();

        public override string ToString()
        {
            if (KindOf == ELementKind.ELK_ASSIGN_IN)
                return RValue + " => " + LValue;
            return LValue is INullExpression ? RValue.ToString() : LValue + " := " + RValue;
        }
    }

    public class StCallExpression : StNode, ICallExpression
    {
        internal StCallExpression(IExpression callee, IAssignmentExpression[] inputs, IAssignmentExpression[] outputs) { Callee = callee; InputAssigns = inputs; OutputAssigns = outputs; }
        public IExpression Callee { get; }
        public IExpression Condition => null;
        public IAssignmentExpression[] InputAssigns { get; }
        public IAssignmentExpression[] OutputAssigns { get; }
        internal override IEnumerable<StNode> Children => new IExprement[] { Callee }.Concat(InputAssigns).Concat(OutputAssigns).OfType<StNode>();
        public override string ToString() => Callee + "(" + string.Join(", ", InputAssigns.Concat(OutputAssigns).OrderBy(a => ((StNode)a).Start)) + ")";
    }

    /// <summary>A value converted to a type ("__CAST(value, type)").</summary>
    public class StConversionExpression : StNode, IConversionExpression
    {
        internal StConversionExpression(IExpression exp, string stTypeName) { Exp = exp; TypeName = stTypeName; }
        public IExpression Exp { get; }
        public string TypeName { get; }
        internal override IEnumerable<StNode> Children => new[] { (StNode)Exp };
        public override string ToString() => "__CAST(" + Exp + ", " + TypeName + ")";
    }

    public class StExpressionStatement : StNode, IExpressionStatement
    {
        internal StExpressionStatement(IExpression expr) { Expr = expr; }
        public IExpression Expr { get; }
        internal override IEnumerable<StNode> Children => new[] { (StNode)Expr };
        public override string ToString() => Expr + ";";
    }

    public class StSequenceStatement : StNode, ISequenceStatement3
    {
        internal StSequenceStatement(IStatement[] statements) { Statements = statements; }
        public IStatement[] Statements { get; private set; }
        public void AddStatement(IStatement statement) { Statements = Statements.Concat(new[] { statement }).ToArray(); }
        public IEnumerable<IStatement> StatementList => Statements;
        internal override IEnumerable<StNode> Children => Statements.OfType<StNode>();
        public override string ToString() => string.Join(Environment.NewLine, (IEnumerable<IStatement>)Statements);
    }

    public class StElseIf : StNode, IElseIf
    {
        internal StElseIf(IExpression condition, IStatement controlled) { Condition = condition; Controlled = controlled; }
        public IExpression Condition { get; }
        public IStatement Controlled { get; }
        internal override IEnumerable<StNode> Children => new IExprement[] { Condition, Controlled }.OfType<StNode>();
    }

    public class StIfStatement : StNode, IIfStatement
    {
        internal StIfStatement(IExpression condition, IStatement ifThen, IElseIf[] elseIf, IStatement ifElse) { Condition = condition; IfThen = ifThen; ElseIf = elseIf; IfElse = ifElse; }
        public IExpression Condition { get; }
        public IStatement IfThen { get; }
        public IStatement IfElse { get; }
        public IElseIf[] ElseIf { get; }
        internal override IEnumerable<StNode> Children => new IExprement[] { Condition, IfThen }.Concat(ElseIf).Concat(new IExprement[] { IfElse }).OfType<StNode>();
    }

    public class StWhileStatement : StNode, IWhileStatement
    {
        internal StWhileStatement(IExpression condition, IStatement controlled) { Condition = condition; Controlled = controlled; }
        public IExpression Condition { get; }
        public IStatement Controlled { get; }
        internal override IEnumerable<StNode> Children => new IExprement[] { Condition, Controlled }.OfType<StNode>();
    }

    public class StReturnStatement : StNode, IReturnStatement
    {
        public IExpression Condition => null;
    }

    public class StVariableDeclarationStatement : StNode, IVariableDeclarationStatement
    {
        internal StVariableDeclarationStatement(IExpression[] names, string stTypeName, IExpression typeExpression) { VariableNames = names; TypeName = stTypeName; TypeExpression = typeExpression; }
        public IExpression[] VariableNames { get; }
        internal IExpression Address { get; set; }
        internal IExpression Initial { get; set; }
        public string TypeName { get; }
        public IExpression TypeExpression { get; }
        internal override IEnumerable<StNode> Children => VariableNames.OfType<StNode>();
    }

    public class StVariableDeclarationListStatement : StNode, IVariableDeclarationListStatement
    {
        internal StVariableDeclarationListStatement(VarFlag flags, IVariableDeclarationStatement[] declarations) { Flags = flags; Declarations = declarations; }
        public VarFlag Flags { get; }
        public IVariableDeclarationStatement[] Declarations { get; }
        internal override IEnumerable<StNode> Children => Declarations.OfType<StNode>();
    }

    public class StPouDeclarationStatement : StNode, IPOUDeclarationStatement
    {
        internal StPouDeclarationStatement(string stName, IExpression nameExpression, IVariableDeclarationListStatement[] lists) { Name = stName; NameExpression = nameExpression; DeclarationLists = lists; }
        public string Name { get; }
        public IExpression NameExpression { get; }
        public IVariableDeclarationListStatement[] DeclarationLists { get; }
        internal override IEnumerable<StNode> Children => new[] { (StNode)NameExpression }.Concat(DeclarationLists.OfType<StNode>()).Where(c => c != null);
    }
}
