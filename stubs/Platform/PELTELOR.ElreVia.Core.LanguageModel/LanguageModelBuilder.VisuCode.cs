// Stand-in for the host platform: the statements and expressions the visualisation's generated
// code (032) builds; each node writes itself as its structured text.
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public partial interface ILanguageModelBuilder3
    {
        IExpression CreateOperatorExpression(ISourcePosition position, Operator op, params IExpression[] operands);

        IAssignmentExpression CreateAssignmentExpression(ISourcePosition position, IExpression lvalue, IExpression rvalue);

        IArrayInitialization CreateArrayInitialisation(ISourcePosition position, List<IExpression> initialisations);

        IExpression CreateStructureInitialisation(ISourcePosition position, List<IAssignmentExpression> assignments);

        /// <summary>A repeated array initial value: count(value).</summary>
        IExpression CreateMultipleIndexInitialisation(ISourcePosition position, IExpression count, IExpression value);

        IExpression CreateDeRefAccessExpression(ISourcePosition position, IExpression pointer);

        IStatement CreateExpressionStatement(ISourcePosition position, IExpression expression);
    }

    public partial class LanguageModelBuilder
    {
        public IExpression CreateOperatorExpression(ISourcePosition position, Operator op, params IExpression[] operands)
        {
            string[] texts = operands.Select(o => "(" + o + ")").ToArray();
            string text;
            switch (op)
            {
                case Operator.Plus: text = string.Join(" + ", texts); break;
                case Operator.Minus: text = string.Join(" - ", texts); break;
                case Operator.Multiply: text = string.Join(" * ", texts); break;
                case Operator.Divide: text = string.Join(" / ", texts); break;
                case Operator.Equal: text = string.Join(" = ", texts); break;
                case Operator.NotEqual: text = string.Join(" <> ", texts); break;
                case Operator.Less: text = string.Join(" < ", texts); break;
                case Operator.LessEqual: text = string.Join(" <= ", texts); break;
                case Operator.Greater: text = string.Join(" > ", texts); break;
                case Operator.GreaterEqual: text = string.Join(" >= ", texts); break;
                case Operator.And: text = string.Join(" AND ", texts); break;
                case Operator.Or: text = string.Join(" OR ", texts); break;
                case Operator.ParallelOr: text = string.Join(" OR ", texts); break;
                case Operator.LogicalBinaryOR: text = string.Join(" OR ", texts); break;
                case Operator.Not: text = "NOT " + texts[0]; break;
                case Operator.LogicalBinaryNOT: text = "NOT " + texts[0]; break;
                case Operator.Dereference: text = texts[0] + "^"; break;
                case Operator.AddressOf: text = "ADR" + texts[0]; break;
                case Operator.Reference: text = "REF=" + texts[0]; break;
                case Operator.SizeOf: text = "SIZEOF" + texts[0]; break;
                case Operator.Conditional: text = "SEL(" + string.Join(", ", operands.Select(o => o.ToString())) + ")"; break;
                default: text = op + "(" + string.Join(", ", operands.Select(o => o.ToString())) + ")"; break;
            }
            return new Text(position, text);
        }

        public IAssignmentExpression CreateAssignmentExpression(ISourcePosition position, IExpression lvalue, IExpression rvalue)
        {
            return new Assignment(position, lvalue, rvalue);
        }

        public IArrayInitialization CreateArrayInitialisation(ISourcePosition position, List<IExpression> initialisations)
        {
            return new ArrayInitialisation(position, initialisations.ToArray());
        }

        public IExpression CreateStructureInitialisation(ISourcePosition position, List<IAssignmentExpression> assignments)
        {
            return new Text(position, "(" + string.Join(", ", assignments.Select(a => a.ToString())) + ")");
        }

        public IExpression CreateMultipleIndexInitialisation(ISourcePosition position, IExpression count, IExpression value)
        {
            return new Text(position, count + "(" + value + ")");
        }

        public IExpression CreateDeRefAccessExpression(ISourcePosition position, IExpression pointer)
        {
            return new Text(position, pointer + "^");
        }

        public IStatement CreateExpressionStatement(ISourcePosition position, IExpression expression)
        {
            return new Text(position, expression + ";");
        }

        private sealed class Assignment : Text, IAssignmentExpression
        {
            internal Assignment(ISourcePosition position, IExpression lvalue, IExpression rvalue) : base(position, lvalue + " := " + rvalue)
            {
                LValue = lvalue;
                RValue = rvalue;
            }

            public IExpression LValue { get; }

            public IExpression RValue { get; }

            public ELementKind KindOf => default(ELementKind);
        }

        private sealed class ArrayInitialisation : Text, IArrayInitialization
        {
            internal ArrayInitialisation(ISourcePosition position, IExpression[] initialisations)
                : base(position, "[" + string.Join(", ", initialisations.Select(i => i.ToString())) + "]")
            {
                Initialisations = initialisations;
            }

            public IExpression[] Initialisations { get; }
        }
    }
}
