using System;

namespace PELTELOR.ElreVia.Refactoring
{
	/// <summary>
	/// What the focused element offers to a refactoring command.
	/// </summary>
	public enum RefactoringContextType
	{
		None,
		Variable,
		Object,
		Property,
		Signature
	}

	/// <summary>
	/// Implemented by the views and editors whose focused element can be refactored: they tell which variable or
	/// object is selected.
	/// </summary>
	public interface IRefactoringCommandContext
	{
		RefactoringContextType GetRefactoringContext(out Guid objectGuid, out string stName);
	}

	/// <summary>
	/// The refactoring service of the plug-in, as the dependency bag holds it.
	/// </summary>
	public class RefactoringService
	{
	}
}
