namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An element that has hotkeys: it is told the hotkeys available and configured, and tells when the user changed one
	/// of its hotkeys. Written from its callers (the visual editor, which attaches to the event and hands the hotkeys on).
	/// </summary>
	public interface IVisualElem7 : IVisualElem6
	{
		/// <summary>Hands the element the hotkeys available and the visualisation's hotkey configuration.</summary>
		void SetHotkeysInformation(PELTELOR.ElreVia.VisualObject.IAvailableHotkeysProvider hotkeysProvider, PELTELOR.ElreVia.VisualObject.IHotkeysConfiguration hotkeysConfig);

		/// <summary>Raised when a hotkey setting of the element changed.</summary>
		event VisualElementHotkeyConfigurationChangedEventHandler HotkeysChanged;
	}
}
