// Stand-in for the host platform: tells which object an object manager event is about.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(int projectHandle, Guid objectGuid)
        {
            ProjectHandle = projectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }
    }
}
