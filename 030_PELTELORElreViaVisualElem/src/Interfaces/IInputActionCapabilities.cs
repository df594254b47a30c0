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
	}

	/// <summary>An input action whose snippets the refactoring's standard operation changes.</summary>
	public interface IInputActionSupportsGenericRefactoring
	{
	}

	/// <summary>An input action whose code names objects by literal (a visualisation's block, for instance).</summary>
	public interface IInputActionUsesCodeLiteral
	{
	}
}
