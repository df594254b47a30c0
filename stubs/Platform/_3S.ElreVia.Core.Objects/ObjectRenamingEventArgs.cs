// Stand-in for the host platform: a rename request a handler may cancel.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class ObjectRenamingEventArgs : ObjectCancelEventArgs
    {
        public ObjectRenamingEventArgs(int projectHandle, Guid objectGuid, string newName)
            : base(projectHandle, objectGuid)
        {
            NewName = newName;
        }

        public string NewName { get; }
    }
}
