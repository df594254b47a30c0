// Written from its callers (032's VisualizationChecker {B384ACD6}, no file held it): the contract of the checks a
// visualisation's expressions get before compile, the checks that can be asked for, and the reporters the checker hands
// what it finds to (the one that runs the checks implements them).
using System;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualObjectChecking
{
    public interface IVisualizationChecker
    {
        void Initialize(IVisualObject visuToCheck, ICompileContext comconForCheck, IVisualizationCheckerResultReporter reporter);

        void Check(VisualizationChecks checksToDo);
    }

    /// <summary>The constructs an expression may not hold (the numbers are chosen here: no file gives them).</summary>
    [Flags]
    public enum VisualizationChecks
    {
        None = 0,
        Calls = 1,
        Pointers = 2,
        References = 4,
        VariableIndices = 8,
        LibraryGlobalsAccess = 16,
        DirectAddresses = 32,
    }

    public interface IVisualizationCheckerResultReporter
    {
        /// <summary>An expression of the visualisation, checked; an error found in it is the info's message.</summary>
        void ExprementFound(ExprementInfo exprInfo, IVisualizationExprementContext ctx);

        void MessageNotification(IMessage msg);
    }

    public interface IVisualizationCheckerResultReporter2 : IVisualizationCheckerResultReporter
    {
        void ElementFound(IVisualizationElementReference elemRef);
    }

    public interface IVisualizationCheckerResultReporterForTypeNodes
    {
        /// <summary>False stops the walk over the type nodes.</summary>
        bool TypeNodeFound(IVisualizationElementReference elemRef, ITypeNode node);
    }

    /// <summary>An element of the visualisation, the place of the expressions it holds.</summary>
    public interface IVisualizationElementReference : IVisualizationExprementContext
    {
        IVisualElem Element { get; }
    }

    /// <summary>A sub-element of an element, by its instance name.</summary>
    public interface IVisualizationSubElementReference : IVisualizationElementReference
    {
        string SubElementInstanceName { get; }
    }

    /// <summary>An expression the checker found, with the error found in it, if any (the host's compile reads the error
    /// only: the tree and whether it compiled are not kept).</summary>
    public class ExprementInfo
    {
        public ExprementInfo(IExprement exprement, bool bCompiledCorrectly, IMessage message)
        {
            Message = message;
        }

        public IMessage Message { get; }
    }

    /// <summary>An expression in which placeholders were replaced (the replaced tree and positions are not kept).</summary>
    public class PlaceholderExpressionInfo : ExprementInfo
    {
        public PlaceholderExpressionInfo(IExprement exprement, bool bCompiledCorrectly, IExprement replaced, IMessage message, System.Collections.Generic.ICollection<long> replacePositions)
            : base(exprement, bCompiledCorrectly, message)
        {
        }
    }
}
