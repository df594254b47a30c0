// Written from its caller (032's VisualizationChecker, whose placeholder replacer derives from it; no file held it): writes
// a visited expression or statement back as structured text. A derived class overrides the visit of a node kind to write
// something else in its place; LeftMost says whether the variable visited is the first name of an access path.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObjectLanguageModel
{
    public class ExprementSTGeneratorBase : IExprVisitor
    {
        protected StringBuilder _sbResult = new StringBuilder();

        private bool _bLeftMost = true;

        /// <summary>The text written so far.</summary>
        public string Result => _sbResult.ToString();

        protected bool LeftMost => _bLeftMost;

        private void Write(IExprement node, bool bLeftMost = true)
        {
            bool bBefore = _bLeftMost;
            _bLeftMost = bLeftMost;
            node.AcceptVisitor(this);
            _bLeftMost = bBefore;
        }

        private void WriteList<T>(IEnumerable<T> nodes, string stSeparator) where T : IExprement
        {
            string stSep = string.Empty;
            foreach (T node in nodes)
            {
                _sbResult.Append(stSep);
                Write(node);
                stSep = stSeparator;
            }
        }

        private static readonly Dictionary<Operator, string> s_operators = new Dictionary<Operator, string>
        {
            { Operator.Plus, "+" }, { Operator.Minus, "-" }, { Operator.Multiply, "*" }, { Operator.Divide, "/" }, { Operator.Mod, "MOD" },
            { Operator.Equal, "=" }, { Operator.NotEqual, "<>" }, { Operator.Less, "<" }, { Operator.LessEqual, "<=" }, { Operator.Greater, ">" },
            { Operator.GreaterEqual, ">=" }, { Operator.And, "AND" }, { Operator.Or, "OR" }, { Operator.Xor, "XOR" }, { Operator.Not, "NOT" },
        };

        public virtual void visit(IWhileStatement whilst)
        {
            _sbResult.Append("WHILE ");
            Write(whilst.Condition);
            _sbResult.Append(" DO\n");
            Write(whilst.Controlled);
            _sbResult.Append("END_WHILE\n");
        }

        public virtual void visit(IRepeatStatement repeat)
        {
            _sbResult.Append("REPEAT\n");
            Write(repeat.Controlled);
            _sbResult.Append("UNTIL ");
            Write(repeat.Condition);
            _sbResult.Append("\nEND_REPEAT\n");
        }

        public virtual void visit(IForStatement forloop)
        {
            _sbResult.Append("FOR ");
            Write(forloop.Counter);
            _sbResult.Append(" TO ");
            Write(forloop.UpperBound);
            if (forloop.By != null)
            {
                _sbResult.Append(" BY ");
                Write(forloop.By);
            }
            _sbResult.Append(" DO\n");
            Write(forloop.Controlled);
            _sbResult.Append("END_FOR\n");
        }

        public virtual void visit(IExitStatement exit) => _sbResult.Append("EXIT;\n");

        public virtual void visit(IContinueStatement cont) => _sbResult.Append("CONTINUE;\n");

        public virtual void visit(ISequenceStatement seq) => WriteList(seq.Statements, string.Empty);

        public virtual void visit(IAssignmentExpression assign)
        {
            if (assign.KindOf == ELementKind.ELK_ASSIGN_IN)
            {
                Write(assign.RValue, false);
                _sbResult.Append(" => ");
                Write(assign.LValue);
                return;
            }
            if (!(assign.LValue is INullExpression))
            {
                Write(assign.LValue);
                _sbResult.Append(" := ");
            }
            Write(assign.RValue);
        }

        public virtual void visit(IIfStatement ifst)
        {
            _sbResult.Append("IF ");
            Write(ifst.Condition);
            _sbResult.Append(" THEN\n");
            Write(ifst.IfThen);
            foreach (IElseIf elseIf in ifst.ElseIf ?? new IElseIf[0])
            {
                _sbResult.Append("ELSIF ");
                Write(elseIf.Condition);
                _sbResult.Append(" THEN\n");
                Write(elseIf.Controlled);
            }
            if (ifst.IfElse != null)
            {
                _sbResult.Append("ELSE\n");
                Write(ifst.IfElse);
            }
            _sbResult.Append("END_IF\n");
        }

        public virtual void visit(IReturnStatement returnst) => _sbResult.Append("RETURN;\n");

        public virtual void visit(IJumpStatement gotost) => _sbResult.Append(gotost).Append('\n');

        public virtual void visit(ILabelStatement label) => _sbResult.Append(label).Append('\n');

        public virtual void visit(ICommentStatement comment) => _sbResult.Append(comment).Append('\n');

        public virtual void visit(IPragmaStatement pragma) => _sbResult.Append(pragma).Append('\n');

        public virtual void visit(IExpressionStatement expstat)
        {
            Write(expstat.Expr);
            _sbResult.Append(";\n");
        }

        public virtual void visit(ICallExpression call)
        {
            Write(call.Callee);
            _sbResult.Append('(');
            string stSep = string.Empty;
            foreach (IAssignmentExpression argument in call.InputAssigns.Concat(call.OutputAssigns))
            {
                _sbResult.Append(stSep);
                if (argument.KindOf != ELementKind.ELK_ASSIGN_IN && !(argument.LValue is INullExpression))
                {
                    Write(argument.LValue, false);
                    _sbResult.Append(" := ");
                    Write(argument.RValue);
                }
                else
                    Write(argument);
                stSep = ", ";
            }
            _sbResult.Append(')');
        }

        public virtual void visit(IOperatorExpression op)
        {
            string stOp = s_operators.TryGetValue(op.Op, out string stText) ? stText : op.Op.ToString();
            _sbResult.Append('(');
            if (op.Operands.Length == 1)
                _sbResult.Append(stOp).Append(' ');
            string stSep = string.Empty;
            foreach (IExpression operand in op.Operands)
            {
                _sbResult.Append(stSep);
                Write(operand);
                stSep = " " + stOp + " ";
            }
            _sbResult.Append(')');
        }

        public virtual void visit(IConversionExpression conv) => Write(conv.Exp);

        public virtual void visit(IThisExpression thisexp) => _sbResult.Append("THIS");

        public virtual void visit(IBaseExpression baseexp) => _sbResult.Append("SUPER");

        public virtual void visit(ILiteralExpression literal) => _sbResult.Append(literal);

        public virtual void visit(IAddressExpression address) => _sbResult.Append(address);

        public virtual void visit(IVariableExpression variable) => _sbResult.Append(variable.Name);

        public virtual void visit(IIndexAccessExpression indexaccess)
        {
            Write(indexaccess.Var, _bLeftMost);
            _sbResult.Append('[');
            WriteList(indexaccess.Accesses, ", ");
            _sbResult.Append(']');
        }

        public virtual void visit(ICompoAccessExpression compo)
        {
            Write(compo.Left, _bLeftMost);
            _sbResult.Append('.');
            Write(compo.Right, false);
        }

        public virtual void visit(IDeRefAccessExpression deref)
        {
            Write(deref.Base, _bLeftMost);
            _sbResult.Append('^');
        }

        public virtual void visit(IGlobalScopeExpression globexp)
        {
            _sbResult.Append("__GLOBAL.");
            Write(globexp.Base, false);
        }

        public virtual void visit(IEmptyStatement empty) => _sbResult.Append(";\n");

        public virtual void visit(ICaseRangeExpression caserange)
        {
            Write(caserange.Low);
            _sbResult.Append("..");
            Write(caserange.High);
        }

        public virtual void visit(ICaseLabelStatement caselabel)
        {
            WriteList(caselabel.cases, ", ");
            _sbResult.Append(":\n");
        }

        public virtual void visit(ICaseStatement casest)
        {
            _sbResult.Append("CASE ");
            Write(casest.Switch);
            _sbResult.Append(" OF\n");
            foreach (ICase caseLabel in casest.Cases)
            {
                caseLabel.Label.AcceptVisitor(this);
                Write(caseLabel.Controlled);
            }
            if (casest.Else != null)
            {
                _sbResult.Append("ELSE\n");
                Write(casest.Else);
            }
            _sbResult.Append("END_CASE\n");
        }

        public virtual void visit(IBreakPointStatement bpstate) => _sbResult.Append(bpstate);

        public virtual void visit(IDefineReference defref) => _sbResult.Append(defref);

        public virtual void visit(IVariableReference varref) => _sbResult.Append(varref);

        public virtual void visit(ITypeReference typeref) => _sbResult.Append(typeref);

        public virtual void visit(IPouReference pouref) => _sbResult.Append(pouref);

        public virtual void visit(IDefinedExpression defexp) => _sbResult.Append(defexp);

        public virtual void visit(IPragmaOperatorExpression popexp) => _sbResult.Append(popexp);

        public virtual void visit(IPragmaIfStatement pifst) => _sbResult.Append(pifst).Append('\n');

        public virtual void visit(IDefineStatement defstate) => _sbResult.Append(defstate).Append('\n');

        public virtual void visit(IHasTypeExpression hastype) => _sbResult.Append(hastype);

        public virtual void visit(IHasAttributeExpression hasattribute) => _sbResult.Append(hasattribute);

        public virtual void visit(IHasValueExpression hasvalue) => _sbResult.Append(hasvalue);

        public virtual void visit(IPragmaAssertion assertion) => _sbResult.Append(assertion).Append('\n');
    }
}
