namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers: on which key events an element's hotkey reacts (the element's
    /// hotkey helper reads it from its inputs' ReactToKeyDown; the editor's HotkeysFromElementHelper
    /// tests the two flags).
    /// </summary>
    [System.Flags]
    public enum HotkeyRaiseEvents
    {
        None = 0,
        KeyDown = 1,
        KeyUp = 2,
    }
}
