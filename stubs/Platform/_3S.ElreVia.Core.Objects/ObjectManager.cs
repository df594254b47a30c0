// Stand-in for the host platform: the object manager, holding each project's objects and
// auxiliary file entries in memory. Objects are not copied: one taken for modification is the
// stored object itself, and SetObject tells that it was saved. Adding, removing, renaming and
// taking an object for modification raise the events the parts listen to; a handler that
// cancels makes the request throw its exception.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Objects
{
    [TypeGuid("{d4349d80-f2a8-4ac3-82ee-972340d354bf}")]
    [SystemInterface("_3S.ElreVia.Core.Objects.IObjectManager")]
    public partial class ObjectManager : IObjectManager8
    {
        private readonly Dictionary<(int, Guid), MetaObjectStub> _objects = new Dictionary<(int, Guid), MetaObjectStub>();
        private readonly Dictionary<(int, string), byte[]> _auxiliaryFileEntries = new Dictionary<(int, string), byte[]>();
        private readonly Dictionary<int, ProjectStructure> _structures = new Dictionary<int, ProjectStructure>();

        public event Action<IMetaObject> ObjectModified;

        public event ObjectEventHandler ObjectAdded;

        public event ObjectCancelEventHandler ObjectModificationRequested;

        private ObjectModifiedEventHandler _objectModified;

        event ObjectModifiedEventHandler IObjectManager.ObjectModified
        {
            add { _objectModified += value; }
            remove { _objectModified -= value; }
        }

        public event ObjectAddingEventHandler ObjectAdding;

        public event ObjectCancelEventHandler ObjectRemoving;

        public event ObjectRenamedEventHandler ObjectRenamed;

        public event ProjectLoadFinishedEventHandler ProjectLoadFinished;

        private readonly Dictionary<int, UndoManager> _undoManagers = new Dictionary<int, UndoManager>();

        /// <summary>The undo manager of the project (one per project, made when first asked for).</summary>
        public IUndoManager GetUndoManager(int projectHandle)
        {
            if (!_undoManagers.TryGetValue(projectHandle, out UndoManager undoManager))
            {
                undoManager = new UndoManager();
                _undoManagers[projectHandle] = undoManager;
            }
            return undoManager;
        }

        /// <summary>Tells that the project has been loaded.</summary>
        public void ReportProjectLoadFinished(int projectHandle)
        {
            ProjectLoadFinished?.Invoke(this, new ProjectLoadFinishedEventArgs(projectHandle));
        }

        public event ProjectClosingEventHandler ProjectClosing;

        public event ProjectClosedEventHandler ProjectClosed;

        /// <summary>Tells that the project is about to close.</summary>
        public void ReportProjectClosing(int projectHandle)
        {
            ProjectClosing?.Invoke(this, new ProjectClosingEventArgs(projectHandle));
        }

        /// <summary>Tells that the project has closed.</summary>
        public void ReportProjectClosed(int projectHandle)
        {
            ProjectClosed?.Invoke(this, new ProjectClosedEventArgs(projectHandle));
        }

        /// <summary>Adds an object below parentGuid (Guid.Empty for the top level) at index (-1 for the end).</summary>
        public Guid AddObject(int projectHandle, Guid parentGuid, Guid objectGuid, IObject obj, string name, int index)
        {
            var adding = new ObjectAddingEventArgs(projectHandle, parentGuid, obj, name);
            ObjectAdding?.Invoke(this, adding);
            if (adding.Exception != null)
            {
                throw new AddObjectConstraintException(adding.Exception.Message);
            }
            var stub = new MetaObjectStub(projectHandle, objectGuid, parentGuid, name, obj);
            _objects.Add((projectHandle, objectGuid), stub);
            if (parentGuid != Guid.Empty)
            {
                stub.Parent = _objects[(projectHandle, parentGuid)];
                var siblings = _objects[(projectHandle, parentGuid)].SubObjects;
                siblings.Insert(index < 0 ? siblings.Count : index, objectGuid);
            }
            // The object is handed its meta object where it takes one.
            var metaObjectProperty = obj.GetType().GetProperty("MetaObject");
            if (metaObjectProperty != null && metaObjectProperty.CanWrite && metaObjectProperty.GetSetMethod() != null)
            {
                metaObjectProperty.SetValue(obj, new MetaObject(stub, false));
            }
            Changed(projectHandle);
            // One host under two namespaces: the host's application is one object both namespaces' stores see.
            if (obj is ApplicationObject.ApplicationObject && !SecondStore.ExistsObject(projectHandle, objectGuid))
            {
                SecondStore.AddObject(projectHandle, Guid.Empty, objectGuid, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), name);
            }
            ObjectAdded?.Invoke(this, new ObjectEventArgs(projectHandle, objectGuid, stub.Index));
            ((ProjectStructure)GetProjectStructure(projectHandle)).OnChanged(new ProjectStructure.Change(PSChangeAction.Insert, new PSNode(this, projectHandle, objectGuid)));
            return objectGuid;
        }

        /// <summary>One host under two namespaces: an object GetAllObjects lists exists, in either store.</summary>
        public bool ExistsObject(int projectHandle, Guid objectGuid) => _objects.ContainsKey((projectHandle, objectGuid)) || SecondStore.ExistsObject(projectHandle, objectGuid);

        private static PELTELOR.ElreVia.Core.Objects.ObjectManager SecondStore => new PELTELOR.ElreVia.Core.Objects.ObjectManager();

        /// <summary>One host under two namespaces: an object of the second namespace's store is found here too.</summary>
        public IMetaObjectStub GetMetaObjectStub(int projectHandle, Guid objectGuid) =>
            _objects.ContainsKey((projectHandle, objectGuid)) ? Get(projectHandle, objectGuid)
            : new PELTELOR.ElreVia.Core.Objects.ObjectManager().GetMetaObjectStub(projectHandle, objectGuid) as IMetaObjectStub ?? Get(projectHandle, objectGuid);

        /// <summary>The project's objects, then those of the second namespace's store this one does not hold.</summary>
        public Guid[] GetAllObjects(int projectHandle)
        {
            Guid[] own = _objects.Keys.Where(k => k.Item1 == projectHandle).Select(k => k.Item2).ToArray();
            return own.Concat(new PELTELOR.ElreVia.Core.Objects.ObjectManager().GetAllObjects(projectHandle).Select(m => m.ObjectGuid).Except(own)).ToArray();
        }

        public IMetaObject GetObjectToRead(int projectHandle, Guid objectGuid) =>
            _objects.ContainsKey((projectHandle, objectGuid)) || !(new PELTELOR.ElreVia.Core.Objects.ObjectManager().GetMetaObjectStub(projectHandle, objectGuid) is PELTELOR.ElreVia.Core.Objects.MetaObject stored)
                ? new MetaObject(Get(projectHandle, objectGuid), false) : SecondNamespaceObject.Read(stored);

        public IMetaObject GetObjectToModify(int projectHandle, Guid objectGuid)
        {
            MetaObjectStub stub = Get(projectHandle, objectGuid);
            var request = new ObjectCancelEventArgs(projectHandle, objectGuid);
            ObjectModificationRequested?.Invoke(this, request);
            ThrowIfCancelled(request);
            ObjectModifying?.Invoke(this, new ObjectEventArgs(projectHandle, objectGuid));
            var metaObject = new MetaObject(stub, true);
            _objectsToModify.Add((projectHandle, objectGuid));
            // The object taken for modification is handed that meta object, to be saved through it.
            HandMetaObject(stub, metaObject);
            return metaObject;
        }

        // The object of a stub is its meta object's object; the one taken for modification holds that meta object until it
        // is saved, and a read one afterwards.
        private static void HandMetaObject(MetaObjectStub stub, IMetaObject metaObject)
        {
            var metaObjectProperty = stub.Object?.GetType().GetProperty("MetaObject");
            if (metaObjectProperty != null && metaObjectProperty.CanWrite && metaObjectProperty.GetSetMethod() != null)
            {
                metaObjectProperty.SetValue(stub.Object, metaObject);
            }
        }

        public IMetaObject GetObjectToModify(IMetaObject metaObject) => GetObjectToModify(metaObject.ProjectHandle, metaObject.ObjectGuid);

        /// <summary>Removes the object and everything below it.</summary>
        public void RemoveObject(int projectHandle, Guid objectGuid)
        {
            MetaObjectStub stub = Get(projectHandle, objectGuid);
            var request = new ObjectCancelEventArgs(projectHandle, objectGuid);
            ObjectRemoving?.Invoke(this, request);
            ThrowIfCancelled(request);
            foreach (Guid child in stub.SubObjectGuids)
            {
                RemoveObject(projectHandle, child);
            }
            if (stub.ParentObjectGuid != Guid.Empty && _objects.TryGetValue((projectHandle, stub.ParentObjectGuid), out MetaObjectStub parent))
            {
                parent.SubObjects.Remove(objectGuid);
            }
            _objects.Remove((projectHandle, objectGuid));
            if (stub.Object is ApplicationObject.ApplicationObject && SecondStore.ExistsObject(projectHandle, objectGuid))
            {
                SecondStore.RemoveObject(projectHandle, objectGuid);
            }
            Changed(projectHandle);
            var removed = new ObjectRemovedEventArgs(new MetaObject(stub, false));
            ObjectRemoved?.Invoke(this, removed);
            _removed13?.Invoke(this, removed);
        }

        public void RenameObject(int projectHandle, Guid objectGuid, string newName)
        {
            MetaObjectStub stub = Get(projectHandle, objectGuid);
            var request = new ObjectRenamingEventArgs(projectHandle, objectGuid, newName);
            ObjectRenaming?.Invoke(this, request);
            ThrowIfCancelled(request);
            string oldName = stub.Name;
            stub.Name = newName;
            Changed(projectHandle);
            ObjectRenamed?.Invoke(this, new ObjectRenamedEventArgs(projectHandle, objectGuid, oldName, newName));
        }


        public event ObjectRemovedEventHandler ObjectRemoved;

        public event ObjectRenamingEventHandler ObjectRenaming;

        private static void ThrowIfCancelled(ObjectCancelEventArgs request)
        {
            if (request.Exception != null)
            {
                throw request.Exception;
            }
        }

        public void SetObject(IMetaObject metaObject, bool commit) => SetObject(metaObject, commit, null);

        public void SetObject(IMetaObject metaObject, bool commit, object hint)
        {
            if (!metaObject.IsToModify)
            {
                throw new InvalidOperationException("The object " + metaObject.Name + " was not taken for modification.");
            }
            _objectsToModify.Remove((metaObject.ProjectHandle, metaObject.ObjectGuid));
            Changed(metaObject.ProjectHandle);
            MetaObjectStub stub = Get(metaObject.ProjectHandle, metaObject.ObjectGuid);
            HandMetaObject(stub, new MetaObject(stub, false));
            // An object released without commit was not changed: no one is told of it.
            if (!commit)
            {
                return;
            }
            ObjectModified?.Invoke(metaObject);
            _objectModified?.Invoke(this, new ObjectModifiedEventArgs(metaObject.ProjectHandle, metaObject.ObjectGuid));
        }

        public bool ExistsAuxiliaryFileEntry(int projectHandle, string name) => _auxiliaryFileEntries.ContainsKey((projectHandle, name));

        /// <summary>Writes the entry into the stream at its current position.</summary>
        public void GetAuxiliaryFileEntry(int projectHandle, string name, Stream stream)
        {
            byte[] content = _auxiliaryFileEntries[(projectHandle, name)];
            stream.Write(content, 0, content.Length);
        }

        /// <summary>Stores what the stream holds from its current position on.</summary>
        public void PutAuxiliaryFileEntry(int projectHandle, string name, Stream stream)
        {
            var content = new MemoryStream();
            stream.CopyTo(content);
            _auxiliaryFileEntries[(projectHandle, name)] = content.ToArray();
        }

        /// <summary>The handles of the projects that hold objects.</summary>
        public IEnumerable<int> ProjectHandles => _objects.Keys.Select(k => k.Item1).Distinct().ToList();


        public IProjectStructure GetProjectStructure(int projectHandle)
        {
            if (!_structures.TryGetValue(projectHandle, out ProjectStructure structure))
            {
                _structures[projectHandle] = structure = new ProjectStructure(this, projectHandle);
            }
            return structure;
        }

        public void SetProjectCompressionLevel(int nProjectHandle, ProjectCompressionLevel level)
        {
            _compressionLevels[nProjectHandle] = level;
        }

        private readonly Dictionary<int, ProjectCompressionLevel> _compressionLevels = new Dictionary<int, ProjectCompressionLevel>();

        private MetaObjectStub Get(int projectHandle, Guid objectGuid)
        {
            if (!_objects.TryGetValue((projectHandle, objectGuid), out MetaObjectStub stub))
            {
                throw new ArgumentException("Project " + projectHandle + " holds no object " + objectGuid + ".", nameof(objectGuid));
            }
            return stub;
        }

        /// <summary>The in-memory projects are loaded as soon as they are added.</summary>
        public bool IsLoadProjectFinished(int nProjectHandle, out int nProgress)
        {
            nProgress = 100;
            return true;
        }
    }
}
