// Stand-in for the host platform: the events the object manager raises before it changes a project.
using System;
using System.ComponentModel;

namespace PELTELOR.ElreVia.Core.Objects
{
    public class ObjectCancelEventArgs : CancelEventArgs
    {
        public ObjectCancelEventArgs(int nProjectHandle, Guid objectGuid)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }
        public Guid ObjectGuid { get; }
    }

    public class ObjectAddingEventArgs : ObjectCancelEventArgs
    {
        public ObjectAddingEventArgs(int nProjectHandle, Guid objectGuid) : base(nProjectHandle, objectGuid) { }
    }

    public class ObjectPropertyCancelEventArgs : ObjectCancelEventArgs
    {
        public ObjectPropertyCancelEventArgs(int nProjectHandle, Guid objectGuid) : base(nProjectHandle, objectGuid) { }
    }

    public class ObjectRenamingEventArgs : ObjectCancelEventArgs
    {
        public ObjectRenamingEventArgs(int nProjectHandle, Guid objectGuid, string stNewName)
            : base(nProjectHandle, objectGuid)
        {
            NewName = stNewName;
        }

        public string NewName { get; }
    }

    public delegate void ObjectCancelEventHandler(object sender, ObjectCancelEventArgs e);
    public delegate void ObjectAddingEventHandler(object sender, ObjectAddingEventArgs e);
    public delegate void ObjectPropertyModifyingEventHandler(object sender, ObjectPropertyCancelEventArgs e);
    public delegate void ObjectRenamingEventHandler(object sender, ObjectRenamingEventArgs e);

    public interface IObjectManager15
    {
        event ObjectAddingEventHandler ObjectAdding;
        event ObjectCancelEventHandler ObjectModificationRequested;
        event ObjectPropertyModifyingEventHandler ObjectPropertyModifying;
        event ObjectCancelEventHandler ObjectRemoving;
        event ObjectRenamingEventHandler ObjectRenaming;
    }
}
