namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A user group a hotkey is allowed for: by id (-1 while only its name is known) and name.</summary>
    public interface IVisuAccessRightHotkeyInfo
    {
        int GroupId { get; set; }

        string GroupName { get; set; }

        /// <summary>Whether the group may operate the hotkey.</summary>
        bool IsOperable { get; set; }
    }
}
