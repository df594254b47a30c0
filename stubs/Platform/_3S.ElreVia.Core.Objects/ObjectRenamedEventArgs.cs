// Stand-in for the host platform: tells which object was renamed, from what to what.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class ObjectRenamedEventArgs : ObjectEventArgs
    {
        public ObjectRenamedEventArgs(int projectHandle, Guid objectGuid, string oldName, string newName)
            : base(projectHandle, objectGuid)
        {
            OldName = oldName;
            NewName = newName;
        }

        public string OldName { get; }

        public string NewName { get; }
    }
}
