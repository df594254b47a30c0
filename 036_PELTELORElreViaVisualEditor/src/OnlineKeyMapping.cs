/*
 * Translates Windows Forms key values into the numeric hotkey codes and modifier flags used by
 * online visualizations. MapKey handles named keys, the numeric keypad and F1 to F24 one by one.
 * It computes digits and letters by offset, and returns 0 for any key it does not know.
 * MapModifieres turns the Alt, Control and Shift bits into the matching hotkey modifier flags.
 */
using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// Provides the mapping from Windows keycodes to an internal representation
	/// </summary>
	public class OnlineKeyMapping
	{
		/// <summary>
		/// Maps a Windows key to the internal key code; keys without mapping give 0
		/// </summary>
		/// <param name="key">key which is mapped</param>
		/// <returns>mapped key</returns>
		internal static uint MapKey(Keys key)
		{
			// The match is on the whole value, so a key that still carries modifier bits (for
			// example Keys.A | Keys.Shift) matches no case and yields 0. Callers must strip
			// modifiers before calling this method and pass them to MapModifieres instead.
			switch(key)
			{
				// Keys.Return and Keys.Enter share one value, as do Prior/PageUp and
				// Next/PageDown, so each alias maps to the same hotkey code.
				case Keys.Back:	return (uint)HotkeysKeyCode.CHKEY_BACKSPACE;

				case Keys.Tab:	return (uint)HotkeysKeyCode.CHKEY_TAB;

				case Keys.Return:	return (uint)HotkeysKeyCode.CHKEY_RETURN;

				case Keys.Pause:	return (uint)HotkeysKeyCode.CHKEY_PAUSE;

				case Keys.Escape:	return (uint)HotkeysKeyCode.CHKEY_ESCAPE;

				case Keys.Space:	return (uint)HotkeysKeyCode.CHKEY_SPACE;

				case Keys.Prior:	return (uint)HotkeysKeyCode.CHKEY_PRIOR;

				case Keys.Next:	return (uint)HotkeysKeyCode.CHKEY_NEXT;

				case Keys.End:	return (uint)HotkeysKeyCode.CHKEY_END;

				case Keys.Home:	return (uint)HotkeysKeyCode.CHKEY_HOME;

				case Keys.Left:	return (uint)HotkeysKeyCode.CHKEY_LEFT;

				case Keys.Up:	return (uint)HotkeysKeyCode.CHKEY_UP;

				case Keys.Right:	return (uint)HotkeysKeyCode.CHKEY_RIGHT;

				case Keys.Down:	return (uint)HotkeysKeyCode.CHKEY_DOWN;

				case Keys.Print:	return (uint)HotkeysKeyCode.CHKEY_PRINT;

				case Keys.Insert:	return (uint)HotkeysKeyCode.CHKEY_INSERT;

				case Keys.Delete:	return (uint)HotkeysKeyCode.CHKEY_DELETE;

				case Keys.NumPad0:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD0;

				case Keys.NumPad1:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD1;

				case Keys.NumPad2:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD2;

				case Keys.NumPad3:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD3;

				case Keys.NumPad4:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD4;

				case Keys.NumPad5:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD5;

				case Keys.NumPad6:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD6;

				case Keys.NumPad7:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD7;

				case Keys.NumPad8:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD8;

				case Keys.NumPad9:	return (uint)HotkeysKeyCode.CHKEY_NUMPAD9;

				case Keys.Multiply:	return (uint)HotkeysKeyCode.CHKEY_MULTIPLY;

				case Keys.Add:	return (uint)HotkeysKeyCode.CHKEY_ADD;

				case Keys.Separator:	return (uint)HotkeysKeyCode.CHKEY_SEPARATOR;

				case Keys.Subtract:	return (uint)HotkeysKeyCode.CHKEY_SUBTRACT;

				case Keys.Decimal:	return (uint)HotkeysKeyCode.CHKEY_DECIMAL;

				case Keys.Divide:	return (uint)HotkeysKeyCode.CHKEY_DIVIDE;

				case Keys.F1:	return (uint)HotkeysKeyCode.CHKEY_F1;

				case Keys.F2:	return (uint)HotkeysKeyCode.CHKEY_F2;

				case Keys.F3:	return (uint)HotkeysKeyCode.CHKEY_F3;

				case Keys.F4:	return (uint)HotkeysKeyCode.CHKEY_F4;

				case Keys.F5:	return (uint)HotkeysKeyCode.CHKEY_F5;

				case Keys.F6:	return (uint)HotkeysKeyCode.CHKEY_F6;

				case Keys.F7:	return (uint)HotkeysKeyCode.CHKEY_F7;

				case Keys.F8:	return (uint)HotkeysKeyCode.CHKEY_F8;

				case Keys.F9:	return (uint)HotkeysKeyCode.CHKEY_F9;

				case Keys.F10:	return (uint)HotkeysKeyCode.CHKEY_F10;

				case Keys.F11:	return (uint)HotkeysKeyCode.CHKEY_F11;

				case Keys.F12:	return (uint)HotkeysKeyCode.CHKEY_F12;

				case Keys.F13:	return (uint)HotkeysKeyCode.CHKEY_F13;

				case Keys.F14:	return (uint)HotkeysKeyCode.CHKEY_F14;

				case Keys.F15:	return (uint)HotkeysKeyCode.CHKEY_F15;

				case Keys.F16:	return (uint)HotkeysKeyCode.CHKEY_F16;

				case Keys.F17:	return (uint)HotkeysKeyCode.CHKEY_F17;

				case Keys.F18:	return (uint)HotkeysKeyCode.CHKEY_F18;

				case Keys.F19:	return (uint)HotkeysKeyCode.CHKEY_F19;

				case Keys.F20:	return (uint)HotkeysKeyCode.CHKEY_F20;

				case Keys.F21:	return (uint)HotkeysKeyCode.CHKEY_F21;

				case Keys.F22:	return (uint)HotkeysKeyCode.CHKEY_F22;

				case Keys.F23:	return (uint)HotkeysKeyCode.CHKEY_F23;

				case Keys.F24:	return (uint)HotkeysKeyCode.CHKEY_F24;

				default:
					switch (key)
					{
						case Keys.D1:
						case Keys.D2:
						case Keys.D3:
						case Keys.D4:
						case Keys.D5:
						case Keys.D6:
						case Keys.D7:
						case Keys.D8:
						case Keys.D9:
						case Keys.D0:
							// Relies on Keys.D0 to Keys.D9 being consecutive and on the hotkey
							// digit codes following CHKEY_0 in the same order; for example,
							// Keys.D7 gives CHKEY_0 + 7.
							return (uint)(HotkeysKeyCode.CHKEY_0 + (key - Keys.D0));

						case Keys.A:
						case Keys.B:
						case Keys.C:
						case Keys.D:
						case Keys.E:
						case Keys.F:
						case Keys.G:
						case Keys.H:
						case Keys.I:
						case Keys.J:
						case Keys.K:
						case Keys.L:
						case Keys.M:
						case Keys.N:
						case Keys.O:
						case Keys.P:
						case Keys.Q:
						case Keys.R:
						case Keys.S:
						case Keys.T:
						case Keys.U:
						case Keys.V:
						case Keys.W:
						case Keys.X:
						case Keys.Y:
						case Keys.Z:
							// Keys.A to Keys.Z are consecutive, so Keys.C - Keys.A = 2 gives
							// CHKEY_A + 2. This requires the hotkey letter codes to be laid out in
							// the same order.
							return (uint)(HotkeysKeyCode.CHKEY_A + (key - Keys.A));
					}
					// Reached for any key not listed in either switch, including modifier-only
					// keys and combined key values.
					return 0;
			}
		}

		/// <summary>
		/// Converts the Windows keymodifiers to the internal representation
		/// </summary>
		/// <param name="modifiers">modifiers</param>
		/// <returns>mapped modifiers</returns>
		internal static uint MapModifieres(Keys modifiers)
		{
			// Each modifier bit is tested separately and other bits are ignored. Full key data
			// such as Keys.A | Keys.Control therefore yields only the Control flag, and input
			// without modifiers gives 0.
			HotkeyModifiers ret = 0;
			if((modifiers & Keys.Alt) != 0)
			{
				ret |= HotkeyModifiers.CHMOD_ALT;
			}
			if((modifiers & Keys.Control) != 0)
			{
				ret |= HotkeyModifiers.CHMOD_CONTROL;
			}
			if((modifiers & Keys.Shift) != 0)
			{
				ret |= HotkeyModifiers.CHMOD_SHIFT;
			}
			return (uint) ret;
		}
	}
}
