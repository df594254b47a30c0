using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// A hotkey change of an element that also carries the element's access rights for the user groups. Written from its
	/// callers (the element's hotkey property helper hands the rights over as it holds them; the visual editor's hotkey
	/// update copies them into the hotkey configuration).
	/// </summary>
	public class VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights : VisualElementHotkeyConfigurationChangedEventArgs
	{
		private readonly ICollection<IVisuAccessRightInHotkey> _accessRights;

		public VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights(VisualElementHotkeyConfigurationChangedValue changedValue, object value, int iElementId, ArrayList elemAccessRights)
			: base(changedValue, value, iElementId)
		{
			_accessRights = elemAccessRights == null ? null : elemAccessRights.OfType<IVisuAccessRightInHotkey>().ToList();
		}

		/// <summary>The element's access rights, or null where the element handed none.</summary>
		public ICollection<IVisuAccessRightInHotkey> HotkeyAccessRightsFromElement
		{
			get { return _accessRights; }
		}
	}
}
