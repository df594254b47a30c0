using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Refactoring.Properties;

namespace PELTELOR.ElreVia.Refactoring
{
	/// <summary>
	/// Renames the variable under the focus: its declaration, its uses and the formal parameters of the calls of
	/// its POU. Arguments: object GUID, old name, new name.
	/// </summary>
	[TypeGuid("{3E7A1C52-94D0-4B6F-8E21-6A0C5D9B7F13}")]
	public class RenameVariableCommand : AbstractRefactoringCommand
	{
		public override string Name => Resources.CommandRenameVariableName;
		public override string Description => Resources.CommandRenameVariableDescription;
		public override Icon SmallIcon => null;
		public override string[] BatchCommand => new[] { "refactoring", "renamevariable" };

		protected override bool ContextIsGoodForOperation(RefactoringContextType contextType, Guid objectGuid, string stName) => RefactoringCommands.IsVariable(contextType, stName);

		public override string[] CreateBatchArguments()
		{
			Guid objectGuid;
			string stName;
			GetRefactoringContext(out objectGuid, out stName);
			string stNewName = RefactoringCommands.Prompt(Resources.PromptNewName, stName);
			return stNewName == null ? null : new[] { objectGuid.ToString(), stName, stNewName };
		}

		public override void ExecuteBatch(string[] arguments)
		{
			Guid objectGuid = new Guid(arguments[0]);
			IList<ICrossReferenceNode> references = APEnvironment.CrossReferenceService.FindReferences(objectGuid, arguments[1]);
			RefactoringCommands.Perform(new RenameVariableOperation(RefactoringCommands.Signature(objectGuid), arguments[1], arguments[2]), references);
		}
	}

	/// <summary>
	/// Removes the variable under the focus from the calls of its POU and marks its uses. Arguments: object GUID,
	/// name.
	/// </summary>
	[TypeGuid("{8B4D2F61-0C3E-4A97-B5D8-2E1F6C7A9043}")]
	public class RemoveVariableCommand : AbstractRefactoringCommand
	{
		public override string Name => Resources.CommandRemoveVariableName;
		public override string Description => Resources.CommandRemoveVariableDescription;
		public override Icon SmallIcon => null;
		public override string[] BatchCommand => new[] { "refactoring", "removevariable" };

		protected override bool ContextIsGoodForOperation(RefactoringContextType contextType, Guid objectGuid, string stName) => RefactoringCommands.IsVariable(contextType, stName);

		public override string[] CreateBatchArguments()
		{
			Guid objectGuid;
			string stName;
			GetRefactoringContext(out objectGuid, out stName);
			return new[] { objectGuid.ToString(), stName };
		}

		public override void ExecuteBatch(string[] arguments)
		{
			Guid objectGuid = new Guid(arguments[0]);
			IList<ICrossReferenceNode> references = APEnvironment.CrossReferenceService.FindReferences(objectGuid, arguments[1]);
			RefactoringCommands.Perform(new RemoveVariableOperation(RefactoringCommands.Signature(objectGuid)[arguments[1]]), references);
		}
	}

	/// <summary>
	/// Adds the declared variable under the focus to the calls of its POU, after the parameter before it.
	/// Arguments: object GUID, name, parameter assignment.
	/// </summary>
	[TypeGuid("{D16C9E84-5A2B-4F70-93E6-7B0A4C1D8F25}")]
	public class AddVariableCommand : AbstractRefactoringCommand
	{
		public override string Name => Resources.CommandAddVariableName;
		public override string Description => Resources.CommandAddVariableDescription;
		public override Icon SmallIcon => null;
		public override string[] BatchCommand => new[] { "refactoring", "addvariable" };

		protected override bool ContextIsGoodForOperation(RefactoringContextType contextType, Guid objectGuid, string stName) => RefactoringCommands.IsVariable(contextType, stName);

		public override string[] CreateBatchArguments()
		{
			Guid objectGuid;
			string stName;
			GetRefactoringContext(out objectGuid, out stName);
			string stAssignment = RefactoringCommands.Prompt(Resources.PromptParameterAssignment, stName + " := ");
			return stAssignment == null ? null : new[] { objectGuid.ToString(), stName, stAssignment };
		}

		public override void ExecuteBatch(string[] arguments)
		{
			Guid objectGuid = new Guid(arguments[0]);
			ISignature signature = RefactoringCommands.Signature(objectGuid);
			int nPosition = Array.IndexOf(signature.All, signature[arguments[1]]);
			RefactoringCommands.Perform(new AddVariableOperation(signature, nPosition, arguments[2]), APEnvironment.CrossReferenceService.FindReferences(objectGuid, signature.Name));
		}
	}

	/// <summary>
	/// Puts the variables of the POU under the focus in a new order, in its declaration and in its calls.
	/// Arguments: object GUID, the names in the new order.
	/// </summary>
	[TypeGuid("{61F0B3D7-2C85-4E1A-A947-5D3E8B2C0A76}")]
	public class ReorderVariablesCommand : AbstractRefactoringCommand
	{
		public override string Name => Resources.CommandReorderVariablesName;
		public override string Description => Resources.CommandReorderVariablesDescription;
		public override Icon SmallIcon => null;
		public override string[] BatchCommand => new[] { "refactoring", "reordervariables" };

		protected override bool ContextIsGoodForOperation(RefactoringContextType contextType, Guid objectGuid, string stName) => contextType != RefactoringContextType.None && contextType != RefactoringContextType.Unknown && objectGuid != Guid.Empty;

		public override string[] CreateBatchArguments()
		{
			Guid objectGuid;
			string stName;
			GetRefactoringContext(out objectGuid, out stName);
			string stOrder = RefactoringCommands.Prompt(Resources.PromptVariableOrder, string.Join(", ", RefactoringCommands.Signature(objectGuid).All.Select(v => v.Name)));
			return stOrder == null ? null : new[] { objectGuid.ToString() }.Concat(stOrder.Split(',').Select(s => s.Trim())).ToArray();
		}

		public override void ExecuteBatch(string[] arguments)
		{
			Guid objectGuid = new Guid(arguments[0]);
			ISignature signature = RefactoringCommands.Signature(objectGuid);
			IList<ICrossReferenceNode> references = APEnvironment.CrossReferenceService.FindReferences(objectGuid, signature.Name);
			RefactoringCommands.Perform(new ReorderVariablesOperation(signature, arguments.Skip(1).Select(stName => signature[stName])), references);
		}
	}

	/// <summary>
	/// What the refactoring commands share.
	/// </summary>
	internal static class RefactoringCommands
	{
		internal static bool IsVariable(RefactoringContextType contextType, string stName) => (contextType == RefactoringContextType.Variable || contextType == RefactoringContextType.VisuVariable) && !string.IsNullOrEmpty(stName);

		/// <summary>The signature of the object as the language model compiled it last.</summary>
		internal static ISignature Signature(Guid objectGuid) => APEnvironment.LanguageModelMgr.GetPrecompileContextOfSignature(null).GetSignature(objectGuid);

		/// <summary>The text the user gives, or null when it is left empty.</summary>
		internal static string Prompt(string stPrompt, string stDefault)
		{
			string stText = Microsoft.VisualBasic.Interaction.InputBox(stPrompt, Resources.CommandRefactoringCategoryName, stDefault);
			return string.IsNullOrWhiteSpace(stText) ? null : stText;
		}

		/// <summary>Performs the operation in the primary project through the plug-in's refactoring service.</summary>
		internal static bool Perform(IRefactoringOperation operation, IList<ICrossReferenceNode> references)
		{
			return APEnvironment.RefactoringService.Perform(APEnvironment.Engine.Projects.PrimaryProject.Handle, operation, references);
		}
	}
}
