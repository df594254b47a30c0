namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>A key (with its modifiers) configured as a hotkey of a visualization.</summary>
	public interface IHotkey
	{
		/// <summary>Whether the hotkey acts when the key goes down; otherwise when it goes up.</summary>
		bool ReactToKeyDown { get; }

		/// <summary>The key's canonical name (as RETURN_KEY, TAB, F1), which names its key variable.</summary>
		string CanonicalKeyName { get; set; }

		/// <summary>The modifier keys to be held with it.</summary>
		HotkeyModifiers Modifiers { get; set; }
	}
}
