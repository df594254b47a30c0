// Stand-in for the host platform: the statements and expressions the visualisation's generated
// code (032) builds; each node writes itself as its structured text.
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public partial interface ILanguageModelBuilder3
    {
        IOperatorExpression CreateOperatorExpression(ISourcePosition position, Operator op, params IExpression[] operands);

        IOperatorExpression CreateOperatorExpression(ISourcePosition position, Operator op, IEnumerable<IExpression> operands);

        IAssignmentExpression CreateAssignmentExpression(ISourcePosition position, IExpression lvalue, IExpression rvalue);

        IArrayInitialization CreateArrayInitialisation(ISourcePosition position, List<IExpression> initialisations);

        IExpression CreateStructureInitialisation(ISourcePosition position, List<IAssignmentExpression> assignments);

        /// <summary>A repeated array initial value: count(value).</summary>
        IExpression CreateMultipleIndexInitialisation(ISourcePosition position, IExpression count, IExpression value);

        IExpression CreateDeRefAccessExpression(ISourcePosition position, IExpression pointer);

        IStatement CreateExpressionStatement(ISourcePosition position, IExpression expression);

        IExpression CreateLiteralExpression(ISourcePosition position, bool value);

        /// <summary>A string literal: the text in single quotes, a quote in it written $'.</summary>
        IExpression CreateLiteralExpression(ISourcePosition position, string value);

        ISequenceStatement2 CreateSequenceStatement(ISourcePosition position, IEnumerable<IStatement> statements);

        IIfStatement CreateIfStatement(ISourcePosition position, IExpression condition, IStatement thenStatement, IStatement elseStatement = null);

        IWhileStatement CreateWhileStatement(ISourcePosition position, IExpression condition, IStatement controlled);

        IForStatement CreateForStatement(ISourcePosition position, IAssignmentExpression start, IExpression upperBound, IExpression by, IStatement controlled);

        IReturnStatement CreateReturnStatement(ISourcePosition position, IExpression condition);

        IStatement CreateExitStatement(ISourcePosition position);

        IStatement CreateEmptyStatement(ISourcePosition position = null);

        IExpression CreateThisExpression(ISourcePosition position = null);

        /// <summary>A compiler pragma statement: the text in braces.</summary>
        IStatement CreatePragmaStatement2(ISourcePosition position, string stPragma);

        /// <summary>Conditional compilation: {IF condition} then {ELSE} else {END_IF}.</summary>
        IPragmaIfStatement CreatePragmaIfStatement(ISourcePosition position, IExpression condition, IStatement thenStatement, IStatement elseStatement);

        /// <summary>An operator of a pragma condition (NOT, AND, OR) on one or two operands.</summary>
        IPragmaOperatorExpression CreatePragmaOperatorExpression(ISourcePosition position, Operator op, IExpression left, IExpression right);

        /// <summary>A pragma condition's reference to a variable: variable:name.</summary>
        IVariableReference CreateVariableReference(ISourcePosition position, IExpression variable);

        /// <summary>A pragma condition's reference to a POU: pou:name.</summary>
        IExpression CreatePouReference(ISourcePosition position, IExpression pou);

        /// <summary>The pragma condition defined(reference).</summary>
        IDefinedExpression CreateDefinedExpression(ISourcePosition position, IExpression reference);

        /// <summary>The pragma condition hasattribute(reference, 'attribute').</summary>
        IExpression CreateHasAttributeExpression(ISourcePosition position, IExpression reference, string stAttribute);

        /// <summary>ST code as a sequence of statements.</summary>
        ISequenceStatement2 ParseSTSnippet(string stCode, bool bImplicit);

        /// <summary>A declaration (header and variable sections) as a statement.</summary>
        IStatement ParseInterfaceSnippet(string stText, bool bImplicit);

        ILanguageModel CreateLanguageModel(System.Guid applicationGuid, System.Guid deviceGuid, System.Guid objectGuid, string stName);

        ILMPOU CreatePou(string stName, System.Guid objectGuid);

        /// <summary>A place in the source given by its combined position (line id, offset in the low 16 bits).</summary>
        IExprementPosition CreateExprementPosition(long lPosition);

        /// <summary>Attaches a compiler message at the position to the statement: the compiler gives it when it compiles the statement.</summary>
        void CreateCompilerMessage(IExprementPosition position, IStatement statement, string stText, PELTELOR.ElreVia.Core.Messages.Severity severity, ShowAttribute show);
    }

    /// <summary>A place in the source of a language model node.</summary>
    public interface IExprementPosition : ISourcePosition
    {
    }

    /// <summary>Where the compiler shows a message attached to a statement.</summary>
    public enum ShowAttribute
    {
        /// <summary>Where the statement is reached.</summary>
        ShowAccess
    }

    /// <summary>A POU of a structured language model: its declaration and body.</summary>
    public interface ILMPOU
    {
        /// <summary>The POU it stands under (a method's function block); empty for a POU of its own.</summary>
        System.Guid ParentObjectGuid { get; set; }

        IStatement Interface { get; set; }

        ISequenceStatement Body { get; set; }
    }

    /// <summary>A condition of conditional compilation: defined(...), hasattribute(...) and their combinations.</summary>
    public interface IDefinedExpression : IExpression
    {
    }

    /// <summary>An operator applied to its operands.</summary>
    public interface IOperatorExpression : IExpression
    {
        Operator Op { get; }

        IExpression[] Operands { get; }
    }

    public partial class LanguageModelBuilder
    {
        public IOperatorExpression CreateOperatorExpression(ISourcePosition position, Operator op, IEnumerable<IExpression> operands)
        {
            return CreateOperatorExpression(position, op, operands.ToArray());
        }

        public IOperatorExpression CreateOperatorExpression(ISourcePosition position, Operator op, params IExpression[] operands)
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
                case Operator.BitAnd: text = string.Join(" AND ", texts); break;
                case Operator.RSHIFT: text = "SHR(" + string.Join(", ", operands.Select(o => o.ToString())) + ")"; break;
                case Operator.LogicalBinaryNOT: text = "NOT " + texts[0]; break;
                case Operator.Dereference: text = texts[0] + "^"; break;
                case Operator.AddressOf: text = "ADR" + texts[0]; break;
                case Operator.Reference: text = "REF=" + texts[0]; break;
                case Operator.SizeOf: text = "SIZEOF" + texts[0]; break;
                case Operator.Conditional: text = "SEL(" + string.Join(", ", operands.Select(o => o.ToString())) + ")"; break;
                default: text = op + "(" + string.Join(", ", operands.Select(o => o.ToString())) + ")"; break;
            }
            return new OperatorExpression(position, text) { Op = op, Operands = operands };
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
            return new DeRefAccess(position, pointer + "^");
        }

        public IStatement CreateExpressionStatement(ISourcePosition position, IExpression expression)
        {
            return new ExpressionStatement(position, expression);
        }

        public IExpression CreateLiteralExpression(ISourcePosition position, bool value)
        {
            return new Text(position, value ? "TRUE" : "FALSE");
        }

        public IExpression CreateLiteralExpression(ISourcePosition position, string value)
        {
            return new Text(position, "'" + value.Replace("$", "$$").Replace("'", "$'") + "'");
        }

        public ISequenceStatement2 CreateSequenceStatement(ISourcePosition position, IEnumerable<IStatement> statements)
        {
            ISequenceStatement2 seq = new Sequence(position);
            foreach (IStatement statement in statements)
                seq.AddStatement(statement);
            return seq;
        }

        public IIfStatement CreateIfStatement(ISourcePosition position, IExpression condition, IStatement thenStatement, IStatement elseStatement = null)
        {
            return new IfStatement(position, condition, thenStatement, elseStatement);
        }

        public IWhileStatement CreateWhileStatement(ISourcePosition position, IExpression condition, IStatement controlled)
        {
            return new WhileStatement(position, condition, controlled);
        }

        public IForStatement CreateForStatement(ISourcePosition position, IAssignmentExpression start, IExpression upperBound, IExpression by, IStatement controlled)
        {
            return new ForStatement(position, start, upperBound, by, controlled);
        }

        public IReturnStatement CreateReturnStatement(ISourcePosition position, IExpression condition)
        {
            return new ReturnStatement(position, condition);
        }

        public IStatement CreateExitStatement(ISourcePosition position)
        {
            return new Text(position, "EXIT;");
        }

        public IStatement CreateEmptyStatement(ISourcePosition position = null)
        {
            return new Text(position, ";");
        }

        public IExpression CreateThisExpression(ISourcePosition position = null)
        {
            return new Text(position, "THIS");
        }

        public IStatement CreatePragmaStatement2(ISourcePosition position, string stPragma)
        {
            return new Text(position, "{" + stPragma + "}");
        }

        public IPragmaIfStatement CreatePragmaIfStatement(ISourcePosition position, IExpression condition, IStatement thenStatement, IStatement elseStatement)
        {
            return new PragmaIfStatement(position, condition, thenStatement, elseStatement);
        }

        public IPragmaOperatorExpression CreatePragmaOperatorExpression(ISourcePosition position, Operator op, IExpression left, IExpression right)
        {
            if (right == null)
                return new PragmaOperatorExpression(position, (op == Operator.Not ? "NOT " : op + " ") + "(" + left + ")");
            string stOp = op == Operator.And ? " AND " : op == Operator.Or ? " OR " : " " + op + " ";
            return new PragmaOperatorExpression(position, "(" + left + ")" + stOp + "(" + right + ")");
        }

        public IVariableReference CreateVariableReference(ISourcePosition position, IExpression variable)
        {
            return new VariableReference(position, "variable:" + variable);
        }

        public IExpression CreatePouReference(ISourcePosition position, IExpression pou)
        {
            return new Text(position, "pou:" + pou);
        }

        public IDefinedExpression CreateDefinedExpression(ISourcePosition position, IExpression reference)
        {
            return new DefinedExpression(position, "defined(" + reference + ")");
        }

        public IExpression CreateHasAttributeExpression(ISourcePosition position, IExpression reference, string stAttribute)
        {
            return new Text(position, "hasattribute(" + reference + ", '" + stAttribute + "')");
        }

        public ISequenceStatement2 ParseSTSnippet(string stCode, bool bImplicit)
        {
            ISequenceStatement2 seq = new Sequence(null);
            seq.AddStatement(new Text(null, stCode));
            return seq;
        }

        private sealed class DefinedExpression : Text, IDefinedExpression
        {
            internal DefinedExpression(ISourcePosition position, string text) : base(position, text)
            {
            }
        }

        private sealed class PragmaOperatorExpression : Text, IPragmaOperatorExpression
        {
            internal PragmaOperatorExpression(ISourcePosition position, string text) : base(position, text)
            {
            }
        }

        private sealed class VariableReference : Text, IVariableReference
        {
            internal VariableReference(ISourcePosition position, string text) : base(position, text)
            {
            }
        }

        private sealed class OperatorExpression : Text, IOperatorExpression
        {
            internal OperatorExpression(ISourcePosition position, string text) : base(position, text)
            {
            }

            public Operator Op { get; internal set; }

            public IExpression[] Operands { get; internal set; }
        }

        private sealed class IfStatement : Text, IIfStatement
        {
            internal IfStatement(ISourcePosition position, IExpression condition, IStatement thenStatement, IStatement elseStatement)
                : base(position, "IF " + condition + " THEN\n" + thenStatement + (elseStatement != null ? "\nELSE\n" + elseStatement : "") + "\nEND_IF")
            {
                Condition = condition;
                IfThen = thenStatement;
                IfElse = elseStatement;
            }

            public IExpression Condition { get; }

            public IStatement IfThen { get; }

            public IStatement IfElse { get; }

            public IElseIf[] ElseIf => new IElseIf[0];
        }

        private sealed class PragmaIfStatement : Text, IPragmaIfStatement
        {
            internal PragmaIfStatement(ISourcePosition position, IExpression condition, IStatement thenStatement, IStatement elseStatement)
                : base(position, "{IF " + condition + "}\n" + thenStatement + (elseStatement != null ? "\n{ELSE}\n" + elseStatement : "") + "\n{END_IF}")
            {
                ConditionExpression = condition;
                IfThenStatement = thenStatement;
                IfElseStatement = elseStatement;
            }

            public IExpression ConditionExpression { get; }

            public IStatement IfThenStatement { get; }

            public IStatement IfElseStatement { get; }

            public IElseIf[] ElseIfs => new IElseIf[0];
        }

        private sealed class WhileStatement : Text, IWhileStatement
        {
            internal WhileStatement(ISourcePosition position, IExpression condition, IStatement controlled)
                : base(position, "WHILE " + condition + " DO\n" + controlled + "\nEND_WHILE")
            {
                Condition = condition;
                Controlled = controlled;
            }

            public IExpression Condition { get; }

            public IStatement Controlled { get; }
        }

        private sealed class ForStatement : Text, IForStatement
        {
            internal ForStatement(ISourcePosition position, IAssignmentExpression start, IExpression upperBound, IExpression by, IStatement controlled)
                : base(position, "FOR " + start + " TO " + upperBound + (by != null ? " BY " + by : "") + " DO\n" + controlled + "\nEND_FOR")
            {
                Counter = start.LValue;
                CounterStart = start.RValue;
                UpperBound = upperBound;
                By = by;
                Controlled = controlled;
            }

            public IExpression Counter { get; }

            public IExpression CounterStart { get; }

            public IExpression UpperBound { get; }

            public IExpression By { get; }

            public IExpression Condition => null;

            public IStatement Controlled { get; }
        }

        private sealed class ReturnStatement : Text, IReturnStatement
        {
            internal ReturnStatement(ISourcePosition position, IExpression condition)
                : base(position, condition != null ? "IF " + condition + " THEN RETURN; END_IF" : "RETURN;")
            {
                Condition = condition;
            }

            public IExpression Condition { get; }
        }

        public IStatement ParseInterfaceSnippet(string stText, bool bImplicit)
        {
            return new Text(null, stText);
        }

        public ILanguageModel CreateLanguageModel(System.Guid applicationGuid, System.Guid deviceGuid, System.Guid objectGuid, string stName)
        {
            return new Model(applicationGuid);
        }

        public ILMPOU CreatePou(string stName, System.Guid objectGuid)
        {
            return new Pou(stName, objectGuid);
        }

        /// <summary>A model of one application; written as language model XML (its POUs with interface and body).</summary>
        private sealed partial class Model : ILanguageModel
        {
            private readonly System.Guid _applicationGuid;
            private readonly List<Pou> _pous = new List<Pou>();

            internal Model(System.Guid applicationGuid)
            {
                _applicationGuid = applicationGuid;
            }

            public void AddPou(ILMPOU pou)
            {
                _pous.Add((Pou)pou);
            }

            public override string ToString()
            {
                return new System.Xml.Linq.XElement("language-model", new System.Xml.Linq.XAttribute("application-id", _applicationGuid),
                    _pous.Select(p => new System.Xml.Linq.XElement("pou", new System.Xml.Linq.XAttribute("id", p.ObjectGuid), new System.Xml.Linq.XAttribute("name", p.Name),
                        p.ParentObjectGuid == System.Guid.Empty ? null : new System.Xml.Linq.XAttribute("parent-id", p.ParentObjectGuid), p.FurtherAttributes,
                        new System.Xml.Linq.XElement("interface", p.Interface?.ToString()), new System.Xml.Linq.XElement("body", p.Body?.ToString()))),
                    _globalVariableLists.Select(g => g.ToXml())).ToString();
            }
        }

        private sealed partial class Pou : ILMPOU
        {
            internal Pou(string stName, System.Guid objectGuid)
            {
                Name = stName;
                ObjectGuid = objectGuid;
            }

            internal string Name { get; }

            internal System.Guid ObjectGuid { get; }

            public System.Guid ParentObjectGuid { get; set; }

            public IStatement Interface { get; set; }

            public ISequenceStatement Body { get; set; }
        }

        public IExprementPosition CreateExprementPosition(long lPosition)
        {
            return new ExprementPosition(lPosition);
        }

        public void CreateCompilerMessage(IExprementPosition position, IStatement statement, string stText, PELTELOR.ElreVia.Core.Messages.Severity severity, ShowAttribute show)
        {
            string stKind = severity == PELTELOR.ElreVia.Core.Messages.Severity.Warning ? "warning" : severity == PELTELOR.ElreVia.Core.Messages.Severity.Error ? "error" : "info";
            ((Text)statement).Messages.Add("{p " + position.PositionCombination + "}{" + stKind + " '" + stText + "'}\n");
        }

        private sealed class ExprementPosition : IExprementPosition
        {
            internal ExprementPosition(long lPosition)
            {
                PositionCombination = lPosition;
            }

            public long Position => PositionCombination >> 16;

            public short PositionOffset => (short)(PositionCombination & 0xFFFF);

            public short Length => 0;

            public System.Guid ObjectGuid => System.Guid.Empty;

            public long PositionCombination { get; }
        }

        private sealed class ExpressionStatement : Text, IExpressionStatement
        {
            internal ExpressionStatement(ISourcePosition position, IExpression expr) : base(position, expr + ";")
            {
                Expr = expr;
            }

            public IExpression Expr { get; }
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
