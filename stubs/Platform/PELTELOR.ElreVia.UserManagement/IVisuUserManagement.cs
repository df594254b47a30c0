// Stand-in for the host platform: the visualisation's user management (its groups), which the visualisation
// manager holds and generates the user groups' initialisation from.
namespace PELTELOR.ElreVia.UserManagement
{
    public interface IVisuUserManagement
    {
        IVisuGroupList GetGroups();

        int GetNumberofGroups();

        /// <summary>The users, or null where the user management keeps none.</summary>
        IVisuUserList GetUser();
    }

    public interface IVisuUserManagement2 : IVisuUserManagement
    {
        /// <summary>Whether a visualisation goes back to its start visualisation when the user logs out.</summary>
        bool ChangeToStartVisuAtLogout { get; }
    }

    public interface IVisuUserManagement3 : IVisuUserManagement2
    {
        /// <summary>Whether failed logins lock the user out.</summary>
        bool ApplyLoginRestrictions { get; }

        int MaxNumberOfAutenthicationAttempts { get; }

        /// <summary>How long a user stays locked out.</summary>
        int UserLockout { get; }
    }
}
