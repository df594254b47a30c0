// Stand-in for the host platform: the object manager's events about one object.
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

        public ObjectEventArgs(int projectHandle, Guid objectGuid, int index)
            : this(projectHandle, objectGuid)
        {
            Index = index;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        /// <summary>The position of the object among its parent's children; -1 where the event tells none.</summary>
        public int Index { get; } = -1;
    }

    public delegate void ObjectPropertyEventHandler(object sender, ObjectPropertyEventArgs e);

    /// <summary>A property of the object has changed.</summary>
    public class ObjectPropertyEventArgs : ObjectEventArgs
    {
        public ObjectPropertyEventArgs(int projectHandle, Guid objectGuid)
            : base(projectHandle, objectGuid)
        {
        }
    }

    public class ObjectModifiedEventArgs : ObjectEventArgs
    {
        public ObjectModifiedEventArgs(int projectHandle, Guid objectGuid)
            : base(projectHandle, objectGuid)
        {
        }

        public ObjectModifiedEventArgs(int projectHandle, Guid objectGuid, IEditor editor)
            : base(projectHandle, objectGuid)
        {
            Editor = editor;
        }

        /// <summary>The editor the change was made through; null for a change from elsewhere.</summary>
        public IEditor Editor { get; }
    }

    public class ObjectMovedEventArgs : ObjectEventArgs
    {
        public ObjectMovedEventArgs(int projectHandle, Guid objectGuid)
            : base(projectHandle, objectGuid)
        {
        }
    }

    public class ObjectRenamedEventArgs : ObjectEventArgs
    {
        public ObjectRenamedEventArgs(int projectHandle, Guid objectGuid)
            : base(projectHandle, objectGuid)
        {
        }

        public ObjectRenamedEventArgs(int projectHandle, Guid objectGuid, string oldName, string newName)
            : base(projectHandle, objectGuid)
        {
            OldName = oldName;
            NewName = newName;
        }

        public string OldName { get; }

        public string NewName { get; }
    }

    public class ObjectRemovedEventArgs : EventArgs
    {
        public ObjectRemovedEventArgs(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        public IMetaObject MetaObject { get; }
    }
}
