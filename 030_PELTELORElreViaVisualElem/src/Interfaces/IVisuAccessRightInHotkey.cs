namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers: one user group's right on an element's hotkey, as the element
    /// hands it with its hotkey change; the editor copies it into the hotkeys configuration.
    /// </summary>
    public interface IVisuAccessRightInHotkey
    {
        int GroupId { get; }

        string GroupName { get; }

        bool IsOperable { get; }
    }
}
