// Stand-in for the host platform: the object manager's change events. Each change is announced to the
// handlers before it is made.
using System;

namespace PELTELOR.ElreVia.Core.Objects
{
    public class ObjectManager : IObjectManager15
    {
        public event ObjectAddingEventHandler ObjectAdding;
        public event ObjectCancelEventHandler ObjectModificationRequested;
        public event ObjectPropertyModifyingEventHandler ObjectPropertyModifying;
        public event ObjectCancelEventHandler ObjectRemoving;
        public event ObjectRenamingEventHandler ObjectRenaming;

        public void RaiseAdding(int nProjectHandle, Guid objectGuid) => ObjectAdding?.Invoke(this, new ObjectAddingEventArgs(nProjectHandle, objectGuid));

        public void RaiseModificationRequested(int nProjectHandle, Guid objectGuid) => ObjectModificationRequested?.Invoke(this, new ObjectCancelEventArgs(nProjectHandle, objectGuid));

        public void RaisePropertyModifying(int nProjectHandle, Guid objectGuid) => ObjectPropertyModifying?.Invoke(this, new ObjectPropertyCancelEventArgs(nProjectHandle, objectGuid));

        public void RaiseRemoving(int nProjectHandle, Guid objectGuid) => ObjectRemoving?.Invoke(this, new ObjectCancelEventArgs(nProjectHandle, objectGuid));

        public void RaiseRenaming(int nProjectHandle, Guid objectGuid, string stNewName) => ObjectRenaming?.Invoke(this, new ObjectRenamingEventArgs(nProjectHandle, objectGuid, stNewName));
    }
}
