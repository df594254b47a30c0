namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>What the code generation tells an input action that writes its code.</summary>
	public interface IInputCodeGenerationData
	{
		/// <summary>The source position the action's code is reported at.</summary>
		long BasePosition { get; }
	}

	/// <summary>Generation data that also names the variables the generated method holds.</summary>
	public interface IInputCodeGenerationData2 : IInputCodeGenerationData
	{
		IInputCodeGenerationSpecialVariables SpecialVariables { get; }
	}

	/// <summary>The names of the generated method's variables an action's code may use.</summary>
	public interface IInputCodeGenerationSpecialVariables
	{
		/// <summary>The variable that holds the client the input came from.</summary>
		string ClientDataVariable { get; }
	}
}
