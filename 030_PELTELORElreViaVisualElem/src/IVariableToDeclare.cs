namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Variables an input action needs in the generated code: Count variables of one type, with
	/// the names code generation gives them and, optionally, one initial value each (an empty one
	/// for none).
	/// </summary>
	public interface IVariableToDeclare
	{
		int Count { get; }

		string Type { get; }

		/// <summary>The variables' names; code generation sets them.</summary>
		string[] VariableNames { get; set; }

		/// <summary>The initial values, one per variable, or null for none.</summary>
		string[] InitialValues { get; }

		/// <summary>The array the variables stand in, when code generation declares them as its entries.</summary>
		object ArrayDeclaration { get; set; }
	}
}
