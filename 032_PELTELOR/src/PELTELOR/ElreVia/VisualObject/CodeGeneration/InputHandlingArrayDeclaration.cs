namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// An array a method of the inputs block declares for variables of one base type:
	/// VariableName : ARRAY[LowerBound..UpperBound] OF BaseType.
	/// </summary>
	internal class InputHandlingArrayDeclaration
	{
		/// <summary>Marks a variable to declare as an entry of such an array, not declared by itself.</summary>
		internal static readonly InputHandlingArrayDeclaration UsesArrayDeclarationSignal = new InputHandlingArrayDeclaration(null, null, 0, -1);

		internal InputHandlingArrayDeclaration(string stBaseType, string stVariableName, int nLowerBound, int nUpperBound)
		{
			BaseType = stBaseType;
			VariableName = stVariableName;
			LowerBound = nLowerBound;
			UpperBound = nUpperBound;
		}

		internal string BaseType { get; }

		internal string VariableName { get; }

		internal int LowerBound { get; }

		internal int UpperBound { get; }
	}
}
