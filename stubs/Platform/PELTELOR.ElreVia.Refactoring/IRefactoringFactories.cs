// Stand-in for the host platform: the refactoring service's makers of the operations it performs.
using System;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Refactoring;

namespace PELTELOR.ElreVia.Refactoring
{
    public interface IRefactoringFactories
    {
        IRefactoringRenameSignatureOperation CreateRenameSignatureOperation(ISignature signature, string stReason, string stNewName);

        /// <summary>A rename of the variable of the signature of that object.</summary>
        IRefactoringRenameVariableOperation CreateRenameVariableOperation(Guid signatureGuid, string stOldName, string stReason, string stNewName);
    }
}
