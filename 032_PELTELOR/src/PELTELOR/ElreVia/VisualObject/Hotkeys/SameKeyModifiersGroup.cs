using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
	/// <summary>
	/// The code snippets of the hotkeys of one key that share the same modifiers, in their configured order. Written
	/// from its callers (HotkeysCodeGeneration, SameKeyGroup).
	/// </summary>
	internal class SameKeyModifiersGroup
	{
		private readonly HotkeyModifiers _modifier;
		private readonly List<HotkeyCode_Base> _codeSnippets = new List<HotkeyCode_Base>();

		internal SameKeyModifiersGroup(HotkeyModifiers modifier)
		{
			_modifier = modifier;
		}

		internal HotkeyModifiers Modifier
		{
			get { return _modifier; }
		}

		internal IEnumerable<HotkeyCode_Base> CodeSnippets
		{
			get { return _codeSnippets; }
		}

		internal void Add(HotkeyCode_Base code)
		{
			_codeSnippets.Add(code);
		}
	}
}
