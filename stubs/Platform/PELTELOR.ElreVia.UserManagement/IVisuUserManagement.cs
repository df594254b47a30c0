// Stand-in for the host platform: the visualisation's user management (its groups), which the visualisation
// manager holds and generates the user groups' initialisation from.
namespace PELTELOR.ElreVia.UserManagement
{
    public interface IVisuUserManagement
    {
        IVisuGroupList GetGroups();

        int GetNumberofGroups();
    }
}
