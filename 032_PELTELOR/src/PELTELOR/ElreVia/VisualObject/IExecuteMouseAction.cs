namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The input of a hotkey that sends a mouse event to its element (036's ExecuteMouseInputAction). Written from its
	/// callers (HotkeysCodeGeneration, 030's hotkey helper), which only tell it apart from the other hotkey inputs.
	/// </summary>
	public interface IExecuteMouseAction : IHotkeyAction
	{
	}
}
