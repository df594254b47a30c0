using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>The input of a hotkey that runs an input action, as an element's input event would.</summary>
	public interface IExecuteStandardAction : IHotkeyAction
	{
		/// <summary>The action the hotkey runs, or null where none is configured.</summary>
		IInputAction InputAction { get; }
	}
}
