namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An element that gives its members by their type node's CRC id number. Written from its callers (the
	/// visualisation's refactoring support and refactoring information provider, which fall back to the
	/// member's path where an element is none).
	/// </summary>
	public interface IVisualElem18 : IVisualElem16
	{
		/// <summary>The member of the type node with that CRC id number, or null.</summary>
		IVisualElemMember GetVisualElemMember(long lCRCIdNumber);

		/// <summary>Raised when a hotkey setting of the element changed; carries the element's access rights.</summary>
		event System.EventHandler<VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights> HotkeysWithAccessRightsChanged;

		/// <summary>The element's property tree as the project compare and the UI Automation provider show it.</summary>
		PELTELOR.ElreVia.PropertyView.IPropertyViewNode GetPropertyRootNodeForDiff();
	}
}
