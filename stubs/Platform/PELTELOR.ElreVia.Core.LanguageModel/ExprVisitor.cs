// Stand-in for the host platform: the visitor over the language model's syntax tree (one visit for each kind of node),
// the node kinds it names that the other files do not declare, and the node's AcceptVisitor, which calls the visit of
// the node's kind.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IExprVisitor
    {
        void visit(IWhileStatement whilst);
        void visit(IRepeatStatement repeat);
        void visit(IForStatement forloop);
        void visit(IExitStatement exit);
        void visit(IContinueStatement cont);
        void visit(ISequenceStatement seq);
        void visit(IAssignmentExpression assign);
        void visit(IIfStatement ifst);
        void visit(IReturnStatement returnst);
        void visit(IJumpStatement gotost);
        void visit(ILabelStatement label);
        void visit(ICommentStatement comment);
        void visit(IPragmaStatement pragma);
        void visit(IExpressionStatement expstat);
        void visit(ICallExpression call);
        void visit(IOperatorExpression op);
        void visit(IConversionExpression conv);
        void visit(IThisExpression thisexp);
        void visit(IBaseExpression baseexp);
        void visit(ILiteralExpression literal);
        void visit(IAddressExpression address);
        void visit(IVariableExpression variable);
        void visit(IIndexAccessExpression indexaccess);
        void visit(ICompoAccessExpression compo);
        void visit(IDeRefAccessExpression deref);
        void visit(IGlobalScopeExpression globexp);
        void visit(IEmptyStatement empty);
        void visit(ICaseRangeExpression caserange);
        void visit(ICaseLabelStatement caselabel);
        void visit(ICaseStatement casest);
        void visit(IBreakPointStatement bpstate);
        void visit(IDefineReference defref);
        void visit(IVariableReference varref);
        void visit(ITypeReference typeref);
        void visit(IPouReference pouref);
        void visit(IDefinedExpression defexp);
        void visit(IPragmaOperatorExpression popexp);
        void visit(IPragmaIfStatement pifst);
        void visit(IDefineStatement defstate);
        void visit(IHasTypeExpression hastype);
        void visit(IHasAttributeExpression hasattribute);
        void visit(IHasValueExpression hasvalue);
        void visit(IPragmaAssertion assertion);
    }

    public interface IExitStatement : IStatement { }
    public interface IContinueStatement : IStatement { }
    public interface ILabelStatement : IStatement { }
    public interface ICommentStatement : IStatement { }
    public interface IPragmaStatement : IStatement { }
    public interface IEmptyStatement : IStatement { }
    public interface IBreakPointStatement : IStatement { }
    public interface IDefineStatement : IStatement { }
    public interface IThisExpression : IExpression { }
    public interface IBaseExpression : IExpression { }
    public interface IAddressExpression : IExpression { }
    public interface IDefineReference : IExpression { }
    public interface ITypeReference : IExpression { }
    public interface IPouReference : IExpression { }
    public interface IHasAttributeExpression : IDefinedExpression { }
    public interface IHasValueExpression : IDefinedExpression { }

    public interface ICaseRangeExpression : IExpression
    {
        IExpression Low { get; }
        IExpression High { get; }
    }

    public static class ExprVisitorExtensions
    {
        /// <summary>Calls the visit of the node's kind (the most special kind the node is); a node of no kind the visitor
        /// names (the empty left side of a positional call argument) is not visited.</summary>
        public static void AcceptVisitor(this IExprement node, IExprVisitor visitor)
        {
            switch (node)
            {
                case ICaseLabelStatement n: visitor.visit(n); break;
                case IWhileStatement n: visitor.visit(n); break;
                case IRepeatStatement n: visitor.visit(n); break;
                case IForStatement n: visitor.visit(n); break;
                case IExitStatement n: visitor.visit(n); break;
                case IContinueStatement n: visitor.visit(n); break;
                case ISequenceStatement n: visitor.visit(n); break;
                case IIfStatement n: visitor.visit(n); break;
                case IReturnStatement n: visitor.visit(n); break;
                case IJumpStatement n: visitor.visit(n); break;
                case ILabelStatement n: visitor.visit(n); break;
                case ICommentStatement n: visitor.visit(n); break;
                case IPragmaStatement n: visitor.visit(n); break;
                case IExpressionStatement n: visitor.visit(n); break;
                case IEmptyStatement n: visitor.visit(n); break;
                case ICaseStatement n: visitor.visit(n); break;
                case IBreakPointStatement n: visitor.visit(n); break;
                case IPragmaIfStatement n: visitor.visit(n); break;
                case IDefineStatement n: visitor.visit(n); break;
                case IPragmaAssertion n: visitor.visit(n); break;
                case IAssignmentExpression n: visitor.visit(n); break;
                case ICallExpression n: visitor.visit(n); break;
                case IOperatorExpression n: visitor.visit(n); break;
                case IConversionExpression n: visitor.visit(n); break;
                case IThisExpression n: visitor.visit(n); break;
                case IBaseExpression n: visitor.visit(n); break;
                case ILiteralExpression n: visitor.visit(n); break;
                case IAddressExpression n: visitor.visit(n); break;
                case IVariableExpression n: visitor.visit(n); break;
                case IIndexAccessExpression n: visitor.visit(n); break;
                case ICompoAccessExpression n: visitor.visit(n); break;
                case IDeRefAccessExpression n: visitor.visit(n); break;
                case IGlobalScopeExpression n: visitor.visit(n); break;
                case ICaseRangeExpression n: visitor.visit(n); break;
                case IDefineReference n: visitor.visit(n); break;
                case IVariableReference n: visitor.visit(n); break;
                case ITypeReference n: visitor.visit(n); break;
                case IPouReference n: visitor.visit(n); break;
                case IPragmaOperatorExpression n: visitor.visit(n); break;
                case IHasTypeExpression n: visitor.visit(n); break;
                case IHasAttributeExpression n: visitor.visit(n); break;
                case IHasValueExpression n: visitor.visit(n); break;
                case IDefinedExpression n: visitor.visit(n); break;
            }
        }

        /// <summary>A case's label is visited as the label statement it is.</summary>
        public static void AcceptVisitor(this ICaseLabel label, IExprVisitor visitor)
        {
            if (label is ICaseLabelStatement statement)
                visitor.visit(statement);
        }
    }

    /// <summary>Types the names of an expression or statement (their variable, its type and signature) in a scope;
    /// a name that stands for nothing there is an error message.</summary>
    public interface IExpressionTypifier
    {
    }

    public interface IExpressionTypifier2 : IExpressionTypifier
    {
        void TypifyExpression(IExpression expression);
        void TypifyStatement(IStatement statement);
    }

    public interface IExpressionTypifier3 : IExpressionTypifier2
    {
        void TypifyExpression(IExpression expression, out IEnumerable<Messages.IMessage> messages);
        void TypifyStatement(IStatement statement, out IEnumerable<Messages.IMessage> messages);
    }
}
