// Stand-in for the host platform: the visualisation's user management a visualisation manager creates for itself;
// it holds the groups added to it (none when new) and whether a logout goes back to the start visualisation.
using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia.UserManagement;

namespace PELTELOR.ElreVia.VisualUserManagement
{
    public class VisuUserManagement : IVisuUserManagement2
    {
        private readonly GroupList _groups = new GroupList();

        public IVisuGroupList GetGroups()
        {
            return _groups;
        }

        public int GetNumberofGroups()
        {
            return _groups.Groups.Count;
        }

        public bool ChangeToStartVisuAtLogout { get; set; }

        private readonly UserList _users = new UserList();

        public IVisuUserList GetUser()
        {
            return _users;
        }

        /// <summary>The users; nothing in the program adds one, so the database written holds none.</summary>
        private sealed class UserList : IVisuUserList
        {
            internal readonly List<string> Users = new List<string>();

            public void Dump(System.IO.TextWriter writer, IVisuGroupList groups, IVisuUserManagement userManagement)
            {
                foreach (string stUser in Users)
                    writer.WriteLine(stUser);
            }
        }

        private sealed class GroupList : IVisuGroupList
        {
            internal readonly List<IVisuGroup> Groups = new List<IVisuGroup>();

            public IVisuGroup[] GetAll()
            {
                return Groups.ToArray();
            }

            public IEnumerator GetEnumerator()
            {
                return Groups.GetEnumerator();
            }
        }
    }
}
