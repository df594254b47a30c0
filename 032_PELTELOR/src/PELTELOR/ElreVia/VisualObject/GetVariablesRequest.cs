namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Which variables of a visualisation's interface a caller asks for: all, those of a dialog or
	/// of a plain interface, those input definitions or assignments take, the inputs and outputs
	/// (as given, or as the dialog sees them), or only those relevant to compiling.
	/// </summary>
	public enum GetVariablesRequest
	{
		All,
		ForDialog,
		ForDialogInterface,
		ForInterface,
		ForInputDefinition,
		ForInputAssignment,
		InputOutput,
		InputOutputOriginal,
		DialogVariables,
		OnlyCompilingRelevant,
		KnownByInterface,
		/// <summary>The variables the interface declares itself, as they stand (the frame's parameter check).</summary>
		OnlyDirectChilds,
		/// <summary>026's frame parameters collector asks under this name for all the variables of the referenced visualisation's interface.</summary>
		IgnoreVisualObjectGuid = All
	}
}
