// Stand-in for the host platform: a modification request a generated-object protector may cancel.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class MetaObjectCancelEventArgs : ObjectCancelEventArgs
    {
        public MetaObjectCancelEventArgs(int projectHandle, Guid objectGuid)
            : base(projectHandle, objectGuid)
        {
        }
    }
}
