// Stand-in for the host platform: the groups of the visualisation's user management.
using System.Collections;

namespace PELTELOR.ElreVia.UserManagement
{
    public interface IVisuGroupList : IEnumerable
    {
        IVisuGroup[] GetAll();
    }
}
