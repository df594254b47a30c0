namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// One configured hotkey of a visualization (IHotkeysConfiguration), with the input it triggers; the
	/// editor copies an element's hotkeys with the element (VisuEditorClipboardData).
	/// </summary>
	public interface IHotkeyInput
	{
		/// <summary>The hotkey's own id, within the visualization's range of hotkey positions.</summary>
		long Id { get; }

		IHotkey Hotkey { get; }

		/// <summary>What the hotkey does: an IExecuteStandardAction, a mouse input on an element, or null.</summary>
		IHotkeyAction InputAction { get; }

		/// <summary>The id (IVisualElem6.Id) of the element the hotkey acts on.</summary>
		int ElementId { get; }
	}

	/// <summary>A hotkey allowed only for some user groups.</summary>
	public interface IHotkeyInput2 : IHotkeyInput
	{
		/// <summary>The groups the hotkey is allowed for (IVisuAccessRightHotkeyInfo); empty or null where it is allowed for all.</summary>
		System.Collections.Generic.List<IVisuAccessRightHotkeyInfo> AccessRights { get; set; }

		/// <summary>Points the hotkey at the element with the id (a pasted element's hotkeys at the pasted copy).</summary>
		void SetElementId(int iElementId);
	}
}
