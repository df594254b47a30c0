namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>A key (with its modifiers) configured as a hotkey of a visualization.</summary>
	public interface IHotkey
	{
		/// <summary>Whether the hotkey acts when the key goes down; otherwise when it goes up.</summary>
		bool ReactToKeyDown { get; }
	}
}
