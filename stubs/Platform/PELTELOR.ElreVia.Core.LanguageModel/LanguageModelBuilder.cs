// Stand-in for the host platform: the structured language model builder. It builds the syntax
// tree of generated code; each node writes itself as its structured text (ToString).
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public partial class LanguageModelBuilder : ILanguageModelBuilder3
    {
        public ISequenceStatement2 CreateSequenceStatement(ISourcePosition position)
        {
            return new Sequence(position);
        }

        public IVariableExpression2 CreateVariableExpression(ISourcePosition position, string name)
        {
            return new Variable(position, name);
        }

        public IExpression CreateLiteralExpression(ISourcePosition position, long value)
        {
            return new Text(position, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public IExpression CreateIndexAccessExpression(ISourcePosition position, IExpression array, IExpression index)
        {
            return new IndexAccess(position, array + "[" + index + "]");
        }

        public IExpression CreateCallExpression(ISourcePosition position, IExpression callee, IExpression[] arguments)
        {
            return new Text(position, callee + "(" + string.Join(", ", arguments.Select(a => a.ToString())) + ")");
        }

        public IConversionExpression CreateConversionExpression(ISourcePosition position, TypeClass from, TypeClass to, IExpression expression)
        {
            string stTo = IecTypeName(to);
            return new Conversion(position, (from == TypeClass.T_ANY_NUM ? "TO_" + stTo : IecTypeName(from) + "_TO_" + stTo) + "(" + expression + ")", expression);
        }

        public IExpressionStatement CreateAssignmentStatement(ISourcePosition position, IExpression lvalue, IExpression rvalue)
        {
            return new ExpressionStatement(position, new Assignment(position, lvalue, rvalue));
        }

        public ICompoAccessExpression CreateCompoAccessExpression(ISourcePosition position, IExpression left, IExpression right)
        {
            return new CompoAccess(position, left, right);
        }

        public ICaseLabelStatement CreateCaseLabelStatement(ISourcePosition position, List<IExpression> labels)
        {
            return new CaseLabel(position, labels.ToArray());
        }

        public ICase CreateCase(ICaseLabelStatement label, ISequenceStatement body)
        {
            return new Case(label, body);
        }

        public ICaseStatement CreateCaseStatement(ISourcePosition position, IExpression condition, List<ICase> cases, ISequenceStatement elseStatement)
        {
            return new CaseStatement(position, condition, cases.ToArray(), elseStatement);
        }

        public IStatement CreatePragmaStatement(ISourcePosition position, string stPragma)
        {
            return new Text(position, stPragma);
        }

        /// <summary>A node written as the text it was built from.</summary>
        private class Text : IExpression, IStatement
        {
            private readonly string _text;

            internal Text(ISourcePosition position, string text)
            {
                Position = position;
                _text = text;
            }

            public ISourcePosition Position { get; internal set; }

            /// <summary>Whether the node is a literal.</summary>
            public virtual bool IsLiteral => false;

            /// <summary>The compiler messages attached to the node, written before it.</summary>
            internal List<string> Messages { get; } = new List<string>();

            public override string ToString()
            {
                return string.Concat(Messages) + _text;
            }
        }

        private sealed class Variable : Text, IVariableExpression2
        {
            internal Variable(ISourcePosition position, string name) : base(position, name)
            {
                Name = name;
            }

            public string Name { get; }

            /// <summary>The builder's nodes are not typified.</summary>
            public IType Type => null;

            public int VariableId => -1;

            public int SignatureId => -1;

            public IVariable GetVariable(IPrecompileScope5 scope) => (scope as PrecompileScope)?.Find(Name, out _);

            public ISignature GetSignature(IPrecompileScope5 scope)
            {
                ISignature signature = null;
                (scope as PrecompileScope)?.Find(Name, out signature);
                return signature;
            }
        }

        private sealed class Conversion : Text, IConversionExpression
        {
            internal Conversion(ISourcePosition position, string text, IExpression exp) : base(position, text)
            {
                Exp = exp;
            }

            public IExpression Exp { get; }
        }

        private sealed class CompoAccess : Text, ICompoAccessExpression
        {
            internal CompoAccess(ISourcePosition position, IExpression left, IExpression right) : base(position, left + "." + right)
            {
                Left = left;
                Right = right;
            }

            public IExpression Left { get; }

            public IExpression Right { get; }
        }

        private sealed class CaseLabel : Text, ICaseLabelStatement
        {
            internal CaseLabel(ISourcePosition position, IExpression[] labels) : base(position, string.Join(", ", labels.Select(l => l.ToString())) + ":")
            {
                cases = labels;
            }

            public IExpression[] cases { get; }
        }

        private sealed class Case : ICase
        {
            internal Case(ICaseLabel label, IStatement controlled)
            {
                Label = label;
                Controlled = controlled;
            }

            public ICaseLabel Label { get; }

            public IStatement Controlled { get; }

            public override string ToString()
            {
                return Label + "\n" + Controlled;
            }
        }

        private sealed class CaseStatement : Text, ICaseStatement
        {
            internal CaseStatement(ISourcePosition position, IExpression condition, ICase[] cases, IStatement elseStatement)
                : base(position, "CASE " + condition + " OF\n" + string.Join("\n", cases.Select(c => c.ToString()))
                    + (elseStatement != null ? "\nELSE\n" + elseStatement : "") + "\nEND_CASE")
            {
                Switch = condition;
                Cases = cases;
                Else = elseStatement;
            }

            public IExpression Switch { get; }

            public IStatement Else { get; }

            public ICase[] Cases { get; }
        }

        private sealed class Sequence : ISequenceStatement2
        {
            private readonly List<IStatement> _statements = new List<IStatement>();

            internal Sequence(ISourcePosition position)
            {
                Position = position;
            }

            public ISourcePosition Position { get; }

            public IStatement[] Statements => _statements.ToArray();

            public void AddStatement(IStatement statement)
            {
                _statements.Add(statement);
            }

            public void InsertStatement(int iIndex, IStatement statement)
            {
                _statements.Insert(iIndex, statement);
            }

            public void AddSequenceStatement(ISequenceStatement sequence)
            {
                _statements.AddRange(sequence.Statements);
            }

            public override string ToString()
            {
                return string.Join("\n", _statements.Select(s => s.ToString()));
            }
        }
    }
}
