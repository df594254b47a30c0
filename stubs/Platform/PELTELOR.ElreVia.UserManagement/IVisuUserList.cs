// Stand-in for the host platform: the users of the visualisation's user management, which the download writes
// to the device as the user database.
using System.IO;

namespace PELTELOR.ElreVia.UserManagement
{
    public interface IVisuUserList
    {
        /// <summary>Writes the users (with their groups of the list) as the device's user database.</summary>
        void Dump(TextWriter writer, IVisuGroupList groups, IVisuUserManagement userManagement);
    }
}
