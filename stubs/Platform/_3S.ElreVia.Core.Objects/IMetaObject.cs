// Stand-in for the host platform: an object of the object manager and its stub.
using System;
using System.IO;

namespace _3S.ElreVia.Core.Objects
{
    public interface IMetaObjectStub
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        string Name { get; }

        Guid ParentObjectGuid { get; }

        Guid[] SubObjectGuids { get; }

        Type ObjectType { get; }

        IObjectProperty[] Properties { get; }

        /// <summary>The position of the object among its parent's children.</summary>
        int Index { get; }

        /// <summary>The types of the objects embedded in the object (a POU's declaration and implementation).</summary>
        Type[] EmbeddedObjectTypes { get; }
    }

    public interface IMetaObject
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        string Name { get; }

        IObject Object { get; }

        bool IsToModify { get; }

        Guid ParentObjectGuid { get; }

        void Save(bool bRemoveFromCache, object context);

        /// <summary>Stores the object taken for modification, with no context.</summary>
        void Save(bool bRemoveFromCache);

        IObjectProperty[] Properties { get; }

        Guid[] SubObjectGuids { get; }

        /// <summary>A detached copy of the meta object with a copy of its object.</summary>
        object Clone();
        /// <summary>The object's position among its parent's sub-objects (-1 at the top).</summary>
        int Index { get; }
    }

    public interface IMetaObject2 : IMetaObject
    {
        /// <summary>Puts another object in the place of the one taken for modification.</summary>
        void ReplaceObject(IObject obj);
    }

    public interface IObjectManager
    {
        Guid AddObject(int projectHandle, Guid parentGuid, Guid objectGuid, IObject obj, string name, int index);

        /// <summary>The project tree as a structured view (one view, whatever its guid).</summary>
        IStructuredView GetStructuredView(int nProjectHandle, Guid structuredViewGuid);

        event ProjectSavingEventHandler ProjectSaving;

        bool ExistsObject(int projectHandle, Guid objectGuid);

        IMetaObjectStub GetMetaObjectStub(int projectHandle, Guid objectGuid);

        Guid[] GetAllObjects(int projectHandle);

        IMetaObject GetObjectToRead(int projectHandle, Guid objectGuid);

        IMetaObject GetObjectToModify(int projectHandle, Guid objectGuid);

        void SetObject(IMetaObject metaObject, bool commit, object hint);

        IMetaObject GetObjectToModify(IMetaObject metaObject);

        void RemoveObject(int projectHandle, Guid objectGuid);

        void RenameObject(int projectHandle, Guid objectGuid, string newName);

        event ObjectEventHandler ObjectAdded;

        event ObjectCancelEventHandler ObjectModificationRequested;

        event ObjectCancelEventHandler ObjectRemoving;

        event ObjectRemovedEventHandler ObjectRemoved;

        event ObjectRenamingEventHandler ObjectRenaming;

        event ObjectRenamedEventHandler ObjectRenamed;

        void SetObject(IMetaObject metaObject, bool commit);

        bool ExistsAuxiliaryFileEntry(int projectHandle, string name);

        void GetAuxiliaryFileEntry(int projectHandle, string name, Stream stream);

        void PutAuxiliaryFileEntry(int projectHandle, string name, Stream stream);

        IProjectStructure GetProjectStructure(int projectHandle);

        IObjectFactoryManager ObjectFactoryManager { get; }

        event ObjectModifiedEventHandler ObjectModified;

        event ObjectAddingEventHandler ObjectAdding;

        event ProjectLoadFinishedEventHandler ProjectLoadFinished;

        IUndoManager GetUndoManager(int projectHandle);

        event ProjectClosingEventHandler ProjectClosing;

        event ProjectClosedEventHandler ProjectClosed;
    }

    public interface IObjectManager6 : IObjectManager5
    {
    }

    public interface IObjectManager7 : IObjectManager6
    {
        /// <summary>Removes the object and everything below it from the project.</summary>
        void RemoveObject(int nProjectHandle, Guid objectGuid);

        /// <summary>Raised after a property of an object has changed.</summary>
        event ObjectPropertyEventHandler ObjectPropertyModified;

        /// <summary>The guids of the project's objects of the name (compared without regard to case).</summary>
        Guid[] GetAllObjects(int nProjectHandle, string stName);

        /// <summary>The names of the project's auxiliary file entries.</summary>
        string[] GetAuxiliaryFileEntries(int nProjectHandle);

        /// <summary>When an object of the project was last added, saved, renamed or removed.</summary>
        DateTime GetLastChange(int nProjectHandle);

        /// <summary>The profile the project is stored with.</summary>
        void GetProfile(int nProjectHandle, out _3S.ElreVia.Core.Components.Profile profile, out string stProfileName);

        /// <summary>Whether the object is taken for modification and not yet stored.</summary>
        bool IsObjectToModify(IMetaObject metaObject);

        /// <summary>Raised for each object of a project that is opened.</summary>
        event ObjectEventHandler ObjectLoaded;
    }

    public interface IObjectManager8 : IObjectManager7
    {

        bool IsLoadProjectFinished(int nProjectHandle, out int nProgress);

        /// <summary>Whether the handle names a project that holds objects.</summary>
        bool ExistsProject(int nProjectHandle);
    }
}
