// Stand-in for the host platform.
namespace PELTELOR.ElreVia.UserManagement
{
    public interface IUserManagement
    {
    }
}
