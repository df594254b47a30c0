namespace PELTELOR.ElreVia.VisualElem
{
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
