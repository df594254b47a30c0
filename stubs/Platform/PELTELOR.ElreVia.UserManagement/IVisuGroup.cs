// Stand-in for the host platform: a group of the visualisation's user management, with its automatic log-off.
namespace PELTELOR.ElreVia.UserManagement
{
    public interface IVisuGroup
    {
        int Id { get; }

        string Name { get; }

        /// <summary>The index of the group's name in the user management's text list.</summary>
        int GroupNameIndex { get; }

        bool AutoLogOff { get; }

        int LogOffTimeValue { get; }

        TimeUnit LogOffTimeUnit { get; }

        bool RightToChangeUser { get; }
    }
}
