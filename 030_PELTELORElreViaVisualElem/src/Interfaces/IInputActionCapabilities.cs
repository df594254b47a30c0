using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>An input action that names visualisations (one it switches to, for instance).</summary>
	public interface IInputActionReferencesVisualizations
	{
		string[] ReferencedVisuNames { get; }
	}

	/// <summary>An input action that takes part in renaming a variable or visualisation it names.</summary>
	public interface IInputActionSupportsRefactoring
	{
		bool Rename(IRefactoringRenameOperation renameOperation, ICrossReferenceNode node);
	}

	/// <summary>An input action whose snippets the refactoring's standard operation changes.</summary>
	public interface IInputActionSupportsGenericRefactoring
	{
		bool Refactor(IRefactoringHelper3 refactoringHelper3, RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences, Guid objectGuid, ICrossReferenceNode node);
	}

	/// <summary>An input action whose code names objects by literal (a visualisation's block, for instance).</summary>
	public interface IInputActionUsesCodeLiteral
	{
		IEnumerable<IInputCodeSnippet> STCodeObjects { get; }
	}
}
