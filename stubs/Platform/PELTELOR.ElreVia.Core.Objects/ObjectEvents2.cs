// Stand-in for the host platform: the events the object manager raises after it changed a project (an object
// loaded, added, modified, moved or removed; a project saved), with their handlers.
using System;
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.Core.Objects
{
    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(int nProjectHandle, Guid objectGuid)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }
    }

    /// <summary>An object was added; pasted ones are added as copies.</summary>
    public class ObjectAddedEventArgs : ObjectEventArgs
    {
        public ObjectAddedEventArgs(int nProjectHandle, Guid objectGuid, bool bPastedObject)
            : base(nProjectHandle, objectGuid)
        {
            PastedObject = bPastedObject;
        }

        public bool PastedObject { get; }
    }

    public class ObjectModifiedEventArgs : ObjectEventArgs
    {
        public ObjectModifiedEventArgs(int nProjectHandle, Guid objectGuid, IEditor editor)
            : base(nProjectHandle, objectGuid)
        {
            Editor = editor;
        }

        /// <summary>The editor the change was made through; null for a change from elsewhere.</summary>
        public IEditor Editor { get; }
    }

    public class ObjectMovedEventArgs : ObjectEventArgs
    {
        public ObjectMovedEventArgs(int nProjectHandle, Guid objectGuid)
            : base(nProjectHandle, objectGuid)
        {
        }
    }

    public class ObjectRemovedEventArgs : EventArgs
    {
        public ObjectRemovedEventArgs(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        public IMetaObject MetaObject { get; }
    }

    /// <summary>A removed object with the object whose removal took it along (itself when removed alone).</summary>
    public class ObjectRemovedEventArgs2 : ObjectRemovedEventArgs
    {
        public ObjectRemovedEventArgs2(IMetaObject metaObject, int nRootProjectHandle, Guid rootObjectGuid)
            : base(metaObject)
        {
            RootProjectHandle = nRootProjectHandle;
            RootObjectGuid = rootObjectGuid;
        }

        public int RootProjectHandle { get; }

        public Guid RootObjectGuid { get; }
    }

    public class ProjectSavingEventArgs : EventArgs
    {
        public ProjectSavingEventArgs(int nProjectHandle)
        {
            ProjectHandle = nProjectHandle;
        }

        public int ProjectHandle { get; }
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void ObjectModifiedEventHandler(object sender, ObjectModifiedEventArgs e);
    public delegate void ObjectRemovedEventHandler(object sender, ObjectRemovedEventArgs e);
    public delegate void ProjectSavingEventHandler(object sender, ProjectSavingEventArgs e);

    /// <summary>The object manager's events after a change, and the structure of a project.</summary>
    public interface IObjectManager16
    {
        event ObjectEventHandler ObjectLoaded;
        event ObjectEventHandler ObjectAdded;
        event ObjectModifiedEventHandler ObjectModified;
        event ObjectRemovedEventHandler ObjectRemoved;
        event ProjectSavingEventHandler ProjectSaving;

        IProjectStructure GetProjectStructure(int nProjectHandle);

        IProjectConverterFactoryManager ProjectConverterFactoryManager { get; }

        IUndoManager GetUndoManager(int nProjectHandle);

        /// <summary>Ends a change begun with GetObjectToModify (the tag passed on is none).</summary>
        void SetObject(IMetaObject mo, bool bDone);
    }
}
