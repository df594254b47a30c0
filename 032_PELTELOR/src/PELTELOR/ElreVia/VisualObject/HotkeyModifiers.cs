namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The modifier keys of a hotkey, one bit each; the generated hotkey code compares the three bits (mask 7) with the
	/// modifiers the runtime passes. Written from its callers (HotkeysCodeGeneration, 030's hotkey property helpers,
	/// 036's online key mapping).
	/// </summary>
	[System.Flags]
	public enum HotkeyModifiers
	{
		None = 0,
		Shift = 1,
		Alt = 2,
		Control = 4,
		CHMOD_SHIFT = Shift,
		CHMOD_ALT = Alt,
		CHMOD_CONTROL = Control
	}
}
