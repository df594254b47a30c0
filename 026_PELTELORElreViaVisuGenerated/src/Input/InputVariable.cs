using PELTELOR.ElreVia.Core.Online;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>The kind of value an input action reads from a variable.</summary>
	public enum InputVariableType
	{
		/// <summary>A string of the standard length.</summary>
		StdLengthStringType
	}

	/// <summary>A variable an input action reads when it runs, with its online reference once it is watched.</summary>
	public interface IInputVariable
	{
		IOnlineVarRef OnlineVarRef { get; }
	}

	/// <summary>A variable (an IEC expression) an input action reads, of the kind it expects.</summary>
	public class InputVariable : IInputVariable
	{
		private readonly string _stVariable;
		private readonly InputVariableType _type;
		private readonly IVariablePreprocessor _variablePreprocessor;

		public InputVariable(string stVariable, InputVariableType type, IVariablePreprocessor variablePreprocessor)
		{
			_stVariable = stVariable;
			_type = type;
			_variablePreprocessor = variablePreprocessor;
		}

		/// <summary>The watched variable; set when the variable is registered with the device.</summary>
		public IOnlineVarRef OnlineVarRef { get; set; }
	}
}
