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

        public ObjectEventArgs(int nProjectHandle, Guid objectGuid, int nIndex)
            : this(nProjectHandle, objectGuid)
        {
            Index = nIndex;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        /// <summary>The position of the object among its parent's children; -1 where the event tells none.</summary>
        public int Index { get; } = -1;
    }

    /// <summary>An object was added; pasted ones are added as copies.</summary>
    public class ObjectAddedEventArgs : ObjectEventArgs
    {
        public ObjectAddedEventArgs(int nProjectHandle, Guid objectGuid, IObject pastedObject)
            : base(nProjectHandle, objectGuid)
        {
            PastedObject = pastedObject;
        }

        /// <summary>The object as it was pasted; null where the object was not pasted.</summary>
        public IObject PastedObject { get; }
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

        /// <summary>The profile the project is stored with; false (with why) when it has none.</summary>
        bool GetProfile(int nProjectHandle, out Components.Profile profile, out string stError);

        /// <summary>Asks the user whether the project's storage profile may be raised to the plug-ins now running (for the object); false when refused.</summary>
        bool UpgradeStorageProfileWithUserInteraction(int nProjectHandle, Guid objectGuid);

        bool ExistsAuxiliaryFileEntry(int nProjectHandle, string stName);

        /// <summary>Writes the entry into the stream at its current position.</summary>
        void GetAuxiliaryFileEntry(int nProjectHandle, string stName, System.IO.Stream stream);

        /// <summary>Stores what the stream holds from its current position on.</summary>
        void PutAuxiliaryFileEntry(int nProjectHandle, string stName, System.IO.Stream stream);

        /// <summary>The object of the meta object, taken for a change (SetObject ends it).</summary>
        IMetaObject GetObjectToModify(IMetaObject mo);

        /// <summary>Adds the object below the parent (Guid.Empty for the top) under the GUID and name.</summary>
        IMetaObject AddObject(int nProjectHandle, Guid parentGuid, Guid objectGuid, IObject obj, string stName);

        void RemoveObject(int nProjectHandle, Guid objectGuid);
    }
}
