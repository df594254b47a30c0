using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor.Hotkeys
{
	/// <summary>
	/// The input of a hotkey that sends a mouse event to its element. Its code is generated with the help of
	/// an input action (ExecuteMouseEventsDummyInputAction) that declares the variables the mouse event needs.
	/// </summary>
	public class ExecuteMouseInputAction : PELTELOR.ElreVia.VisualObject.IExecuteMouseAction
	{
		private readonly IInputAction _codeGenerationHelp;

		public ExecuteMouseInputAction(IInputAction codeGenerationHelp)
		{
			_codeGenerationHelp = codeGenerationHelp;
		}

		public IInputAction CodeGenerationHelp
		{
			get { return _codeGenerationHelp; }
		}

		/// <summary>A copy for a new hotkey, with the same code generation help.</summary>
		public object Clone()
		{
			return new ExecuteMouseInputAction(_codeGenerationHelp);
		}
	}

	/// <summary>The input action standing for a hotkey's mouse event in code generation.</summary>
	public class ExecuteMouseEventsDummyInputAction : IInputAction
	{
		/// <summary>The mouse event is sent by the hotkey's code, not by code of its own.</summary>
		public string GenerateSTCode(IInputCodeGenerationData data)
		{
			return string.Empty;
		}
	}
}
