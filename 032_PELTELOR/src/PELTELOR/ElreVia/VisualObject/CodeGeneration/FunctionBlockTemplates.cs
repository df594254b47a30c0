using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>The function blocks code generation starts from, and the names they declare.</summary>
	internal static partial class FunctionBlockTemplates
	{
		/// <summary>The inputs block: its methods handle an event for the element whose number they are given.</summary>
		internal static partial class InputHandlingTemplate
		{
			/// <summary>The methods' parameter holding the number of the element the event is for.</summary>
			internal const string ElemNrVar = "iElemNr";

			/// <summary>The names the template declares itself, which no generated variable may take.</summary>
			internal static IEnumerable<string> LockedVars
			{
				get { yield return ElemNrVar; }
			}

			/// <summary>The method handling the hotkeys that act when their key goes down, or up.</summary>
			internal static string MethodByHotkeyDirection(bool bReactToKeyDown)
			{
				return bReactToKeyDown ? "EXECUTEKEYDOWN" : "EXECUTEKEYUP";
			}

			/// <summary>The method handling the hotkey: the one of its direction.</summary>
			internal static string MethodByHotkey(IHotkey hotkey)
			{
				return MethodByHotkeyDirection(hotkey.ReactToKeyDown);
			}

			/// <summary>The key methods' parameter holding the key's code.</summary>
			internal const string KeyCodeParamVar = "dwKeyCode";

			/// <summary>The key methods' parameter holding the modifier keys held (HotkeyModifiers' bits).</summary>
			internal const string KeyModifiersParamVar = "dwModifiers";

			/// <summary>The block's input holding the pointer to the visualisation it belongs to.</summary>
			internal const string ParentVisuVar = "m_pParentVisu";
		}
	}
}
