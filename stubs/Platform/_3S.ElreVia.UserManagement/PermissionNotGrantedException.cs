// Stand-in for the host platform: the exception thrown when the user management denies an action.
using System;

namespace _3S.ElreVia.UserManagement
{
    public class PermissionNotGrantedException : Exception
    {
        public PermissionNotGrantedException()
            : base("The permission is not granted.")
        {
        }
    }
}
