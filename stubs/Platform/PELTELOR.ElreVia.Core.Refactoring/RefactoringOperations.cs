// Stand-in for the host platform: the refactoring operations the host's refactoring service hands to the helpers.
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.Core.Refactoring
{
    public class RenameVariableOperation : IRefactoringRenameVariableOperation
    {
        public RenameVariableOperation(ISignature signature, string stOldName, string stNewName)
        {
            Signature = signature;
            OldName = stOldName;
            NewName = stNewName;
        }

        public RenameVariableOperation(ISignature signature, string stOldName, string stReason, string stNewName)
            : this(signature, stOldName, stNewName)
        {
            Reason = stReason;
        }

        public string Reason { get; }

        public ISignature Signature { get; }
        public string OldName { get; }
        public string NewName { get; }
        public string Description => "Rename " + OldName + " to " + NewName;
    }

    public class RemoveVariableOperation : IRefactoringRemoveVariableOperation
    {
        public RemoveVariableOperation(IVariable variable)
        {
            Variable = variable;
        }

        public IVariable Variable { get; }
        public string Description => "Remove " + Variable.Name;
    }

    public class AddVariableOperation : IRefactoringAddVariableOperation
    {
        public AddVariableOperation(ISignature signature, int nVariablePosition, string stParameterAssignment)
        {
            Signature = signature;
            VariablePosition = nVariablePosition;
            ParameterAssignmentDeclaration = stParameterAssignment;
        }

        public ISignature Signature { get; }
        public int VariablePosition { get; }
        public string ParameterAssignmentDeclaration { get; }
        public string Description => "Add " + Signature.All[VariablePosition].Name;
    }

    public class ReorderVariablesOperation : IRefactoringReorderVariablesOperation2
    {
        public ReorderVariablesOperation(ISignature signature, IEnumerable<IVariable> newOrder)
        {
            Signature = signature;
            NewOrder = newOrder.ToList();
        }

        public ISignature Signature { get; }
        public IList<IVariable> NewOrder { get; }
        public int NewIndexOf(IVariable variable) => NewOrder.IndexOf(variable);
        public string Description => "Reorder the variables of " + Signature.Name;
    }

    public class RenameSignatureOperation : IRefactoringRenameSignatureOperation
    {
        public RenameSignatureOperation(ISignature signature, string stReason, string stNewName)
        {
            Signature = signature;
            OldName = signature.Name;
            Reason = stReason;
            NewName = stNewName;
        }

        public ISignature Signature { get; }
        public string OldName { get; }
        public string NewName { get; }
        public string Reason { get; }
        public string Description => "Rename " + OldName + " to " + NewName;
    }
}
