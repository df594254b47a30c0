namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// One configured hotkey of a visualization (IHotkeysConfiguration), with the input it triggers; the
	/// editor copies an element's hotkeys with the element (VisuEditorClipboardData).
	/// </summary>
	public interface IHotkeyInput
	{
	}
}
