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
		}
	}
}
