// Stand-in for the host platform: the object manager. It holds the objects of the projects (one store for the
// process) and announces each change to its handlers before making it. Its stubs are those the first namespace's
// object manager finds too (one host under two namespaces).
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IObjectManager8 : IObjectManager, IObjectManager16
    {
        IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid);
        bool ExistsObject(int nProjectHandle, Guid objectGuid);
        new IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid);
        IMetaObject GetObjectToModify(int nProjectHandle, Guid objectGuid);
        void SetObject(IMetaObject mo, bool bDone, object tag);
        IMetaObject[] GetAllObjects(int nProjectHandle);

        /// <summary>The object's name behind the names of the objects above it, joined by dots.</summary>
        string GetFullName(int nProjectHandle, Guid objectGuid);
        bool IsObjectToModify(IMetaObject metaObject);

        /// <summary>Whether the project has finished loading; the flags tell its load state.</summary>
        bool IsLoadProjectFinished(int nProjectHandle, out int nLoadStateFlags);
    }

    public class MetaObject : IMetaObject3, IMetaObjectStub, _3S.ElreVia.Core.Objects.IMetaObjectStub
    {
        internal MetaObject(int nProjectHandle, Guid objectGuid, Guid parentGuid, string stName, IObject obj)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = objectGuid;
            ParentObjectGuid = parentGuid;
            Name = stName;
            Object = obj;
            TimeStamp = DateTime.UtcNow.Ticks;
        }

        public int ProjectHandle { get; }
        public Guid ObjectGuid { get; }
        public Guid ParentObjectGuid { get; }
        public string Name { get; internal set; }
        public IObject Object { get; }
        public Type ObjectType => Object.GetType();
        public bool IsToModify { get; internal set; }

        public long TimeStamp { get; internal set; }

        private readonly System.Collections.Generic.List<IObjectProperty> _properties = new System.Collections.Generic.List<IObjectProperty>();

        public IObjectProperty[] Properties => _properties.ToArray();

        public IObjectProperty GetProperty(Guid propertyGuid) => _properties.FirstOrDefault(p => TypeGuidOf(p) == propertyGuid);

        /// <summary>Adds the property, in place of one of the same TypeGuid.</summary>
        public void AddProperty(IObjectProperty property)
        {
            _properties.RemoveAll(p => TypeGuidOf(p) == TypeGuidOf(property));
            _properties.Add(property);
        }

        private static Guid TypeGuidOf(IObjectProperty property)
        {
            object[] attributes = property.GetType().GetCustomAttributes(typeof(PELTELOR.ElreVia.Core.Components.TypeGuidAttribute), true);
            return attributes.Length > 0 ? ((PELTELOR.ElreVia.Core.Components.TypeGuidAttribute)attributes[0]).Guid : Guid.Empty;
        }

        public Guid[] SubObjectGuids => ObjectManager.SubObjectGuidsOf(ProjectHandle, ObjectGuid);

        /// <summary>The position among the parent's children (-1 at the top).</summary>
        public int Index => ParentObjectGuid == Guid.Empty ? -1 : Array.IndexOf(ObjectManager.SubObjectGuidsOf(ProjectHandle, ParentObjectGuid), ObjectGuid);

        public object Clone()
        {
            MetaObject copy = new MetaObject(ProjectHandle, ObjectGuid, ParentObjectGuid, Name, Object) { TimeStamp = TimeStamp };
            copy._properties.AddRange(_properties);
            return copy;
        }

        /// <summary>The meta object of the object above this one, or null at the top.</summary>
        public IMetaObject ParentMetaObject => ParentObjectGuid == Guid.Empty ? null : new ObjectManager().GetObjectToRead(ProjectHandle, ParentObjectGuid);

        // One host under two namespaces: the stub as the first namespace's object manager hands it out.
        _3S.ElreVia.Core.Objects.IObjectProperty[] _3S.ElreVia.Core.Objects.IMetaObjectStub.Properties => _properties.OfType<_3S.ElreVia.Core.Objects.IObjectProperty>().ToArray();

        Type[] _3S.ElreVia.Core.Objects.IMetaObjectStub.EmbeddedObjectTypes => Object.GetType().GetProperties()
            .Where(p => typeof(IEmbeddedObject).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0)
            .Select(p => p.GetValue(Object)).OfType<IEmbeddedObject>().Select(e => e.GetType()).ToArray();
    }

    public class ObjectManager : IObjectManager15, IObjectManager8, IObjectManager14, IObjectManager16
    {
        private static readonly List<MetaObject> s_objects = new List<MetaObject>();

        public event ObjectAddingEventHandler ObjectAdding;
        public event ObjectCancelEventHandler ObjectModificationRequested;
        public event ObjectPropertyModifyingEventHandler ObjectPropertyModifying;
        public event ObjectCancelEventHandler ObjectRemoving;
        public event ObjectRenamingEventHandler ObjectRenaming;

        /// <summary>The object with the GUID in the project, or null.</summary>
        public static IObject FindObject(int nProjectHandle, Guid objectGuid) => s_objects.FirstOrDefault(m => m.ProjectHandle == nProjectHandle && m.ObjectGuid == objectGuid)?.Object;

        /// <summary>Adds an object to a project under a parent (Guid.Empty for the top); the object learns its meta object.</summary>
        public IMetaObject AddObject(int nProjectHandle, Guid parentGuid, Guid objectGuid, IObject obj, string stName)
        {
            ObjectAddingEventArgs adding = new ObjectAddingEventArgs(nProjectHandle, objectGuid, parentGuid, obj);
            ObjectAdding?.Invoke(this, adding);
            if (adding.Exception != null)
                throw adding.Exception;
            MetaObject mo = new MetaObject(nProjectHandle, objectGuid, parentGuid, stName, obj);
            obj.GetType().GetProperty("MetaObject")?.GetSetMethod()?.Invoke(obj, new object[] { mo });
            s_objects.Add(mo);
            if (!s_profiles.ContainsKey(nProjectHandle))
                s_profiles[nProjectHandle] = Components.ComponentManager.Singleton?.ActiveProfile;
            StructureOf(nProjectHandle).RaiseChanged(PSChangeAction.Add, objectGuid);
            s_objectAdded?.Invoke(this, new ObjectAddedEventArgs(nProjectHandle, objectGuid, null));
            return mo;
        }

        public IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid) => Find(nProjectHandle, objectGuid);

        /// <summary>The object is changed in place; SetObject ends the change.</summary>
        public IMetaObject GetObjectToModify(int nProjectHandle, Guid objectGuid)
        {
            MetaObject mo = Find(nProjectHandle, objectGuid);
            ObjectCancelEventArgs requested = new ObjectCancelEventArgs(nProjectHandle, objectGuid);
            ObjectModificationRequested?.Invoke(this, requested);
            if (requested.Exception != null)
                throw requested.Exception;
            mo.IsToModify = true;
            return mo;
        }

        public void SetObject(IMetaObject mo, bool bDone, object tag)
        {
            MetaObject stored = Find(mo.ProjectHandle, mo.ObjectGuid);
            if (bDone)
                stored.IsToModify = false;
            stored.TimeStamp = Math.Max(DateTime.UtcNow.Ticks, stored.TimeStamp + 1);
            if (bDone)
            {
                StructureOf(mo.ProjectHandle).RaiseChanged(PSChangeAction.Set, mo.ObjectGuid);
                s_objectModified?.Invoke(this, new ObjectModifiedEventArgs(mo.ProjectHandle, mo.ObjectGuid, null));
            }
        }

        public void SetObject(IMetaObject mo, bool bDone) => SetObject(mo, bDone, null);

        public IMetaObject GetObjectToModify(IMetaObject mo) => GetObjectToModify(mo.ProjectHandle, mo.ObjectGuid);

        /// <summary>Whether the object was taken for modification and not set back yet.</summary>
        public bool IsObjectToModify(IMetaObject metaObject) => metaObject.IsToModify;

        /// <summary>The object's stub, or null where the project holds no such object (the callers test for null).</summary>
        public IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid) => s_objects.FirstOrDefault(m => m.ProjectHandle == nProjectHandle && m.ObjectGuid == objectGuid);

        public bool ExistsObject(int nProjectHandle, Guid objectGuid) => s_objects.Any(m => m.ProjectHandle == nProjectHandle && m.ObjectGuid == objectGuid);

        public IMetaObject[] GetAllObjects(int nProjectHandle) => s_objects.Where(m => m.ProjectHandle == nProjectHandle).ToArray();

        public void RemoveObject(int nProjectHandle, Guid objectGuid)
        {
            RaiseRemoving(nProjectHandle, objectGuid);
            MetaObject removed = Find(nProjectHandle, objectGuid);
            StructureOf(nProjectHandle).RaiseChanged(PSChangeAction.Remove, objectGuid);
            s_objects.Remove(removed);
            s_objectRemoved?.Invoke(this, new ObjectRemovedEventArgs2(removed, nProjectHandle, objectGuid));
        }

        private static MetaObject Find(int nProjectHandle, Guid objectGuid)
        {
            MetaObject mo = s_objects.FirstOrDefault(m => m.ProjectHandle == nProjectHandle && m.ObjectGuid == objectGuid);
            if (mo == null)
                throw new ArgumentException("No object " + objectGuid + " in project " + nProjectHandle);
            return mo;
        }

        public void RaiseAdding(int nProjectHandle, Guid objectGuid) => ObjectAdding?.Invoke(this, new ObjectAddingEventArgs(nProjectHandle, objectGuid));

        public void RaiseModificationRequested(int nProjectHandle, Guid objectGuid) => ObjectModificationRequested?.Invoke(this, new ObjectCancelEventArgs(nProjectHandle, objectGuid));

        public void RaisePropertyModifying(int nProjectHandle, Guid objectGuid) => ObjectPropertyModifying?.Invoke(this, new ObjectPropertyCancelEventArgs(nProjectHandle, objectGuid));

        public void RaiseRemoving(int nProjectHandle, Guid objectGuid) => ObjectRemoving?.Invoke(this, new ObjectCancelEventArgs(nProjectHandle, objectGuid));

        public void RaiseRenaming(int nProjectHandle, Guid objectGuid, string stNewName) => ObjectRenaming?.Invoke(this, new ObjectRenamingEventArgs(nProjectHandle, objectGuid, stNewName));

        /// <summary>The object with the GUID in any project, or null.</summary>
        public static IMetaObject FindMetaObject(Guid objectGuid) => s_objects.FirstOrDefault(m => m.ObjectGuid == objectGuid);

        Guid[] IObjectManager14.GetAllObjects(int nProjectHandle) => GetAllObjects(nProjectHandle).Select(m => m.ObjectGuid).ToArray();

        /// <summary>A project is held in memory whole, so it has finished loading once it is there.</summary>
        public bool IsLoadProjectFinished(int nProjectHandle, out int nLoadStateFlags)
        {
            nLoadStateFlags = 0;
            return true;
        }

        /// <summary>The GUIDs of the objects whose parent is the given object, in the order they were added.</summary>
        internal static Guid[] SubObjectGuidsOf(int nProjectHandle, Guid objectGuid) =>
            s_objects.Where(m => m.ProjectHandle == nProjectHandle && m.ParentObjectGuid == objectGuid).Select(m => m.ObjectGuid).ToArray();
    
        private static ObjectEventHandler s_objectLoaded;
        private static ObjectEventHandler s_objectAdded;
        private static ObjectModifiedEventHandler s_objectModified;
        private static ObjectRemovedEventHandler s_objectRemoved;
        private static ProjectSavingEventHandler s_projectSaving;
        private static readonly Dictionary<int, ProjectStructure> s_structures = new Dictionary<int, ProjectStructure>();
        private static readonly Dictionary<int, UndoManager> s_undoManagers = new Dictionary<int, UndoManager>();
        private static readonly ProjectConverterFactoryManager s_converterFactoryManager = new ProjectConverterFactoryManager();

        // One store for the process: a handler hears the changes made through any instance.
        public event ObjectEventHandler ObjectLoaded { add { s_objectLoaded += value; } remove { s_objectLoaded -= value; } }
        public event ObjectEventHandler ObjectAdded { add { s_objectAdded += value; } remove { s_objectAdded -= value; } }
        public event ObjectModifiedEventHandler ObjectModified { add { s_objectModified += value; } remove { s_objectModified -= value; } }
        public event ObjectRemovedEventHandler ObjectRemoved { add { s_objectRemoved += value; } remove { s_objectRemoved -= value; } }
        public event ProjectSavingEventHandler ProjectSaving { add { s_projectSaving += value; } remove { s_projectSaving -= value; } }

        public IProjectStructure GetProjectStructure(int nProjectHandle) => StructureOf(nProjectHandle);

        private static ProjectStructure StructureOf(int nProjectHandle)
        {
            ProjectStructure structure;
            if (!s_structures.TryGetValue(nProjectHandle, out structure))
            {
                structure = new ProjectStructure(nProjectHandle);
                s_structures[nProjectHandle] = structure;
            }
            return structure;
        }

        public IProjectConverterFactoryManager ProjectConverterFactoryManager => s_converterFactoryManager;

        private static readonly Dictionary<int, Components.Profile> s_profiles = new Dictionary<int, Components.Profile>();
        private static readonly Dictionary<Tuple<int, string>, byte[]> s_auxiliaryFileEntries = new Dictionary<Tuple<int, string>, byte[]>();

        /// <summary>The profile active when the project's first object was added.</summary>
        public bool GetProfile(int nProjectHandle, out Components.Profile profile, out string stError)
        {
            stError = null;
            if (s_profiles.TryGetValue(nProjectHandle, out profile) && profile != null)
                return true;
            stError = "The project " + nProjectHandle + " has no storage profile.";
            return false;
        }

        /// <summary>The project is stored with the profile the program runs with: the user is asked whether it may be so.</summary>
        public bool UpgradeStorageProfileWithUserInteraction(int nProjectHandle, Guid objectGuid)
        {
            PromptResult answer = SystemInstances.MessageService == null ? PromptResult.No
                : SystemInstances.MessageService.Prompt("The project is to be stored with the plug-ins now running. Continue?", PromptChoice.YesNo, PromptResult.No, "UpgradeStorageProfile");
            if (answer != PromptResult.Yes)
                return false;
            s_profiles[nProjectHandle] = Components.ComponentManager.Singleton?.ActiveProfile;
            return true;
        }

        public bool ExistsAuxiliaryFileEntry(int nProjectHandle, string stName) => s_auxiliaryFileEntries.ContainsKey(Tuple.Create(nProjectHandle, stName));

        public void GetAuxiliaryFileEntry(int nProjectHandle, string stName, System.IO.Stream stream)
        {
            byte[] content = s_auxiliaryFileEntries[Tuple.Create(nProjectHandle, stName)];
            stream.Write(content, 0, content.Length);
        }

        public void PutAuxiliaryFileEntry(int nProjectHandle, string stName, System.IO.Stream stream)
        {
            System.IO.MemoryStream content = new System.IO.MemoryStream();
            stream.CopyTo(content);
            s_auxiliaryFileEntries[Tuple.Create(nProjectHandle, stName)] = content.ToArray();
        }

        /// <summary>The undo manager of the project (one per project).</summary>
        public IUndoManager GetUndoManager(int nProjectHandle)
        {
            UndoManager undoManager;
            if (!s_undoManagers.TryGetValue(nProjectHandle, out undoManager))
            {
                undoManager = new UndoManager();
                s_undoManagers[nProjectHandle] = undoManager;
            }
            return undoManager;
        }

        public string GetFullName(int nProjectHandle, Guid objectGuid)
        {
            IMetaObjectStub mos = GetMetaObjectStub(nProjectHandle, objectGuid);
            if (mos == null)
                return string.Empty;
            return ExistsObject(nProjectHandle, mos.ParentObjectGuid) ? GetFullName(nProjectHandle, mos.ParentObjectGuid) + "." + mos.Name : mos.Name;
        }
    }
}
