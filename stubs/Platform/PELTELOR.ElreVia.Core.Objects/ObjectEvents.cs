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

        /// <summary>The exception a handler cancelled with, or null.</summary>
        public Exception Exception { get; private set; }

        /// <summary>Refuses the change, telling why.</summary>
        public new void Cancel(Exception exception)
        {
            Exception = exception;
            base.Cancel = true;
        }
    }

    public class ObjectAddingEventArgs : ObjectCancelEventArgs
    {
        public ObjectAddingEventArgs(int nProjectHandle, Guid objectGuid) : base(nProjectHandle, objectGuid) { }

        public ObjectAddingEventArgs(int nProjectHandle, Guid objectGuid, Guid parentObjectGuid, IObject obj)
            : base(nProjectHandle, objectGuid)
        {
            ParentObjectGuid = parentObjectGuid;
            Object = obj;
        }

        /// <summary>The object the new one goes below.</summary>
        public Guid ParentObjectGuid { get; }

        /// <summary>The object being added.</summary>
        public IObject Object { get; }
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
