// Stand-in for the host platform: the user may not do what was asked.
using System;

namespace _3S.ElreVia.UserManagement
{
    public class PermissionNotGrantedException : Exception
    {
        public PermissionNotGrantedException(string message)
            : base(message)
        {
        }
    }
}
