namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableHotkeysProvider
    {
        /// <summary>The canonical names of the keys the target offers (HotkeysMappingTable: RETURN_KEY, TAB, F1, ...).</summary>
        System.Collections.Generic.IEnumerable<string> AvailableKeys { get; }

        /// <summary>The key's name as the user reads it (030's hotkey property helper shows and lists it).</summary>
        string GetLocalizedKeyName(string stCanonicalKeyName);

        /// <summary>The modifiers the target's hotkeys can use (030's hotkey property helper offers these).</summary>
        HotkeyModifiers AvailableModifiers { get; }
    }
}
