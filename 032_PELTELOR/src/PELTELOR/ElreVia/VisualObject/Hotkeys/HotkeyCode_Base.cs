using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
	/// <summary>
	/// The code generated for one configured hotkey: its key, its id (the hotkey's source position) and the user groups
	/// it is allowed for (null or empty: all). The derived classes hold the code itself. Written from its callers
	/// (HotkeysCodeGeneration and its base, which groups the snippets by key and modifiers).
	/// </summary>
	internal class HotkeyCode_Base
	{
		private readonly IHotkey _hotkey;
		private readonly long _lId;
		private readonly List<IVisuAccessRightHotkeyInfo> _accessRights;

		internal HotkeyCode_Base(IHotkey hotkey, long lId, List<IVisuAccessRightHotkeyInfo> accessRights)
		{
			System.Diagnostics.Debug.Assert(hotkey != null, "hotkey != null");
			_hotkey = hotkey;
			_lId = lId;
			_accessRights = accessRights;
		}

		internal IHotkey Hotkey
		{
			get { return _hotkey; }
		}

		internal long Id
		{
			get { return _lId; }
		}

		internal List<IVisuAccessRightHotkeyInfo> AccessRights
		{
			get { return _accessRights; }
		}
	}
}
