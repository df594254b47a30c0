namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Handles an element's hotkey change. Written from its callers (the visual editor attaches it to IVisualElem7's
	/// HotkeysChanged).
	/// </summary>
	public delegate void VisualElementHotkeyConfigurationChangedEventHandler(object sender, VisualElementHotkeyConfigurationChangedEventArgs e);
}
