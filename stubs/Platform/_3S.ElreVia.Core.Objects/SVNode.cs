// Stand-in for the host platform: a node of the project tree that stands for one object.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class SVNode : ISVNode
    {
        public SVNode(int projectHandle, Guid objectGuid)
        {
            ProjectHandle = projectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }
    }
}
