// Stand-in for the host platform: refactoring operations, the cross-reference collection and line number mapping.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.LanguageModelUtilities;

namespace PELTELOR.ElreVia.Core.Refactoring
{
    public interface IRefactoringOperation
    {
        string Description { get; }
    }

    public interface IRefactoringRenameOperation : IRefactoringOperation
    {
        string OldName { get; }
        string NewName { get; }
        ISignature Signature { get; }
    }

    public interface IRefactoringRenameVariableOperation : IRefactoringRenameOperation
    {
        /// <summary>Why the variable is renamed, as the user is told.</summary>
        string Reason { get; }
    }

    public interface IRefactoringRenamePropertyOperation : IRefactoringRenameOperation
    {
        Guid PropertyGuid { get; }
    }

    public interface IRefactoringRenameTransitionOperation : IRefactoringRenameOperation
    {
    }

    public interface IRefactoringRenameSignatureOperation : IRefactoringRenameOperation
    {
    }

    public interface IRefactoringRenameLanguageModelProvidingObjectOperation : IRefactoringRenameOperation
    {
        /// <summary>The object that is renamed.</summary>
        IMetaObjectStub MetaObjectStub { get; }
    }

    public interface IRefactoringRemoveVariableOperation : IRefactoringOperation
    {
        IVariable Variable { get; }
    }

    public interface IRefactoringAddVariableOperation : IRefactoringOperation
    {
        ISignature Signature { get; }

        /// <summary>The index of the new variable in the signature.</summary>
        int VariablePosition { get; }

        /// <summary>The text that passes the new parameter in a call, such as "x := 0".</summary>
        string ParameterAssignmentDeclaration { get; }
    }

    public interface IRefactoringReorderVariablesOperation : IRefactoringOperation
    {
    }

    public interface IRefactoringReorderVariablesOperation2 : IRefactoringReorderVariablesOperation
    {
        ISignature Signature { get; }
        IList<IVariable> NewOrder { get; }

        /// <summary>The index of the variable in the new order.</summary>
        int NewIndexOf(IVariable variable);
    }

    public delegate IRefactoringOperation CrossRefNodeMapper(ICrossReferenceNode node);

    /// <summary>The line of a position, or -1.</summary>
    public delegate int LineNumberMapper(long position);

    public interface ICrossRefCollection : IEnumerable<ICrossReferenceNode>
    {
        IRefactoringOperation this[ICrossReferenceNode node] { get; }
        IRefactoringOperation GetOperationFor(ICrossReferenceNode node);

        /// <summary>The nodes grouped by their position, each group with the same operations.</summary>
        IDictionary<long, ICrossRefCollection> SplitByPositionId();
    }

    public interface ISupportRefactoring
    {
        bool Supports(Type operation);
        bool Perform(RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences);
    }

    public interface ISupportExternalLineNumberMapping
    {
        bool SupportsLineNumberMapping(IMetaObject mo);
        LineNumberMapper CreateLineNumberMapper(IMetaObject mo);
    }

    public interface ISupportEmbeddedExternalLineNumberMapping
    {
        bool SupportsLineNumberMapping(IMetaObject mo, IEmbeddedObject embeddedObject);
        LineNumberMapper CreateLineNumberMapper(IMetaObject mo, IEmbeddedObject embeddedObject);
    }

    public interface IRefactoringHelper
    {
    }

    public interface IRefactoringHelper3 : IRefactoringHelper
    {
        /// <summary>Performs the collection's operations on a text snippet that stands at the position of the object.</summary>
        bool PerformStandardOperationForTextSnippet(RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences, Guid objectGuid, long lPosition, ref string stText);

        /// <summary>A collection of the nodes, each with the operation.</summary>
        ICrossRefCollection CreateCrossRefCollection(IEnumerable<ICrossReferenceNode> nodes, IRefactoringOperation operation);
    }

    public class RefactoringExecutionPerformerEventArgs : EventArgs
    {
    }

    /// <summary>A refactoring about to be performed.</summary>
    public class RefactoringExecutionEventArgs : EventArgs
    {
        public RefactoringExecutionEventArgs(IRefactoringOperation operation)
        {
            Operation = operation;
        }

        public IRefactoringOperation Operation { get; }
    }
}
