using System;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Refactoring;

namespace PELTELOR.ElreVia.Refactoring
{
	/// <summary>
	/// The refactoring service's makers of operations. Written from its callers (the visualisation's refactoring
	/// support, which adds the renames that follow from a rename): the signature of a variable's rename is that
	/// of the object, as the refactoring commands look it up.
	/// </summary>
	internal class RefactoringFactories : IRefactoringFactories
	{
		public IRefactoringRenameSignatureOperation CreateRenameSignatureOperation(ISignature signature, string stReason, string stNewName)
		{
			return new RenameSignatureOperation(signature, stReason, stNewName);
		}

		public IRefactoringRenameVariableOperation CreateRenameVariableOperation(Guid signatureGuid, string stOldName, string stReason, string stNewName)
		{
			return new RenameVariableOperation(RefactoringCommands.Signature(signatureGuid), stOldName, stReason, stNewName);
		}
	}
}
