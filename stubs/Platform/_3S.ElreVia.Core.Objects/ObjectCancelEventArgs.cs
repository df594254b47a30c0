// Stand-in for the host platform: the object manager's events that a listener can refuse (adding, removing, modifying an object; an object manager request is cancelled with an exception), and the end of a project load.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public delegate void ObjectCancelEventHandler(object sender, ObjectCancelEventArgs e);

    public delegate void ObjectAddingEventHandler(object sender, ObjectAddingEventArgs e);

    public delegate void ObjectModifiedEventHandler(object sender, ObjectModifiedEventArgs e);

    public delegate void ObjectRenamedEventHandler(object sender, ObjectRenamedEventArgs e);

    public delegate void ProjectLoadFinishedEventHandler(object sender, ProjectLoadFinishedEventArgs e);

    public class ObjectCancelEventArgs : ObjectEventArgs
    {
        public ObjectCancelEventArgs(int projectHandle, Guid objectGuid)
            : base(projectHandle, objectGuid)
        {
        }

        /// <summary>The exception a handler cancelled with, or null.</summary>
        public Exception Exception { get; private set; }

        public void Cancel(Exception exception)
        {
            Exception = exception;
        }
    }

    public class ObjectAddingEventArgs : EventArgs
    {
        public ObjectAddingEventArgs(int projectHandle, Guid parentObjectGuid, IObject obj)
        {
            ProjectHandle = projectHandle;
            ParentObjectGuid = parentObjectGuid;
            Object = obj;
        }

        public ObjectAddingEventArgs(int projectHandle, Guid parentObjectGuid, IObject obj, string name)
            : this(projectHandle, parentObjectGuid, obj)
        {
            Name = name;
        }

        /// <summary>The name the object is added under.</summary>
        public string Name { get; }

        public int ProjectHandle { get; }

        public Guid ParentObjectGuid { get; }

        public IObject Object { get; }

        /// <summary>The exception a handler cancelled the adding with, or null.</summary>
        public Exception Exception { get; private set; }

        public void Cancel(Exception exception)
        {
            Exception = exception;
        }
    }

    public class ProjectLoadFinishedEventArgs : EventArgs
    {
        public ProjectLoadFinishedEventArgs(int projectHandle)
        {
            ProjectHandle = projectHandle;
        }

        public int ProjectHandle { get; }
    }
}
