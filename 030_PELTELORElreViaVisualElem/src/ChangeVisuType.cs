namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>What the change-visualisation input action switches to. Same values as <see cref="ChangeType"/>.</summary>
	public enum ChangeVisuType
	{
		Assignment,
		AssignExpression,
		Next,
		Previous
	}

	/// <summary>The kind of a change-visualisation input action as its creator is given it.</summary>
	public enum ChangeType
	{
		Assignment,
		AssignExpression,
		Next,
		Previous
	}
}
