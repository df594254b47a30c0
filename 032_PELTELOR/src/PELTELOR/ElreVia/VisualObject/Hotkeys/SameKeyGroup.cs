using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
	/// <summary>
	/// The hotkeys of one key (canonical key name) and direction: grouped by their modifiers, with the id of the first of
	/// them (where a message about the key is shown) and the user groups any of them is allowed for. Written from its
	/// callers (HotkeysCodeGeneration, HotkeysCodeGeneration_Base).
	/// </summary>
	internal class SameKeyGroup
	{
		private readonly string _stCanonicalKeyName;
		private readonly long _lFirstKeyId;
		private readonly List<SameKeyModifiersGroup> _modifierGroups = new List<SameKeyModifiersGroup>();
		private readonly List<int> _operableGroupIds = new List<int>();

		internal SameKeyGroup(string stCanonicalKeyName, long lFirstKeyId)
		{
			_stCanonicalKeyName = stCanonicalKeyName;
			_lFirstKeyId = lFirstKeyId;
		}

		internal string CanonicalKeyName
		{
			get { return _stCanonicalKeyName; }
		}

		internal long FirstKeyId
		{
			get { return _lFirstKeyId; }
		}

		internal IEnumerable<SameKeyModifiersGroup> SameModifierHotkeyInputs
		{
			get { return _modifierGroups; }
		}

		/// <summary>The ids of the user groups the key is allowed for; empty where it is allowed for all.</summary>
		internal ICollection<int> OperableGroupIds
		{
			get { return _operableGroupIds; }
		}

		/// <summary>Adds the snippet to the group of its modifiers (made on its first use) and takes over its user groups.</summary>
		internal void Add(HotkeyCode_Base code)
		{
			SameKeyModifiersGroup group = _modifierGroups.Find(g => g.Modifier == code.Hotkey.Modifiers);
			if (group == null)
			{
				group = new SameKeyModifiersGroup(code.Hotkey.Modifiers);
				_modifierGroups.Add(group);
			}
			group.Add(code);

			if (code.AccessRights != null)
			{
				foreach (IVisuAccessRightHotkeyInfo right in code.AccessRights)
					_operableGroupIds.Add(right.GroupId);
			}
		}
	}
}
