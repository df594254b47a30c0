namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers: which hotkey setting of an element changed; the editor's
    /// HotkeysFromElementHelper updates the visualization's hotkeys configuration for each.
    /// </summary>
    public enum VisualElementHotkeyConfigurationChangedValue
    {
        KeyName,
        UseAlt,
        UseShift,
        UseControl,
        HotkeyEvents,
        AccessRights,
    }
}
