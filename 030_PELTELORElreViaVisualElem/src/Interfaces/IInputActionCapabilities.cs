namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>An input action that names visualisations (one it switches to, for instance).</summary>
	public interface IInputActionReferencesVisualizations
	{
		/// <summary>The names of the visualisations the action names.</summary>
		string[] ReferencedVisuNames { get; }
	}

	/// <summary>An input action that takes part in renaming a variable or visualisation it names.</summary>
	public interface IInputActionSupportsRefactoring
	{
		/// <summary>Renames the name at the node in the action; true where new errors may follow.</summary>
		bool Rename(PELTELOR.ElreVia.Core.Refactoring.IRefactoringRenameOperation renameOperation, PELTELOR.ElreVia.LanguageModelUtilities.ICrossReferenceNode node);
	}

	/// <summary>An input action whose snippets the refactoring's standard operation changes.</summary>
	public interface IInputActionSupportsGenericRefactoring
	{
		/// <summary>Performs the refactoring on the action's snippets; true where new errors may follow.</summary>
		bool Refactor(PELTELOR.ElreVia.Core.Refactoring.IRefactoringHelper3 refactoringHelper3, PELTELOR.ElreVia.Core.Refactoring.RefactoringExecutionPerformerEventArgs refactoringEvent, PELTELOR.ElreVia.Core.Refactoring.ICrossRefCollection crossReferences, System.Guid objectGuid, PELTELOR.ElreVia.LanguageModelUtilities.ICrossReferenceNode node);
	}

	/// <summary>An input action whose code names objects by literal (a visualisation's block, for instance).</summary>
	public interface IInputActionUsesCodeLiteral
	{
		/// <summary>The code snippets the action's code names objects in.</summary>
		System.Collections.Generic.IEnumerable<IInputCodeSnippet> STCodeObjects { get; }
	}

	/// <summary>An input action that may be of the default type (one that opens the standard input dialogs).</summary>
	public interface IInputActionTypeDefault
	{
		bool ActionTypeIsDefault { get; }
	}

	/// <summary>An input action of the visualisation's user management (it opens the user management dialogs).</summary>
	public interface IInputActionVisuUserMgmt
	{
	}
}
