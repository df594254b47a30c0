namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Checks a key name a user typed for a hotkey. Written from its callers (030's hotkey property editor, which
    /// checks the typed name with true, 036's DependencyBag, which injects the checker by its guid).
    /// </summary>
    public interface IHotkeysNameChecker
    {
        /// <summary>Whether the name is the canonical name of a key; where it is none and bThrowIfInvalid is set
        /// (no file gives what the flag is; chosen here), an ArgumentException says so.</summary>
        bool Check(string stKeyName, bool bThrowIfInvalid);
    }
}
