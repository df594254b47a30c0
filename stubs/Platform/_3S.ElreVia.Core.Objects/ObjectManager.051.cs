// Stand-in for the host platform: removing objects from the in-memory object manager (the
// stand-in changes no object properties, so ObjectPropertyModified is not raised).
using System;
using System.Linq;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        public event ObjectPropertyEventHandler ObjectPropertyModified;

        /// <summary>The stand-in renames no objects, so it is never raised.</summary>
        public event ObjectRenamingEventHandler ObjectRenaming;

        public void RemoveObject(int nProjectHandle, Guid objectGuid)
        {
            MetaObjectStub stub = _objects[(nProjectHandle, objectGuid)];
            foreach (Guid child in stub.SubObjects.ToArray())
            {
                RemoveObject(nProjectHandle, child);
            }

            stub.Parent?.SubObjects.Remove(objectGuid);
            _objects.Remove((nProjectHandle, objectGuid));
            var removed = new ObjectRemovedEventArgs(new MetaObject(stub, false));
            ObjectRemoved?.Invoke(this, removed);
            _removed13?.Invoke(this, removed);
        }

        public event EventHandler<ObjectRemovedEventArgs> ObjectRemoved;

        public void RenameObject(int nProjectHandle, Guid objectGuid, string stNewName)
        {
            MetaObjectStub stub = Get(nProjectHandle, objectGuid);
            var renaming = new ObjectRenamingEventArgs(nProjectHandle, objectGuid, stNewName);
            ObjectRenaming?.Invoke(this, renaming);
            if (renaming.CancelReason != null)
            {
                throw renaming.CancelReason;
            }

            stub.Name = stNewName;
            ObjectRenamed?.Invoke(this, new ObjectRenamedEventArgs(nProjectHandle, objectGuid));
        }

        public Guid[] GetAllObjects(int nProjectHandle, string stName)
        {
            return _objects.Values
                .Where(stub => stub.ProjectHandle == nProjectHandle && string.Equals(stub.Name, stName, StringComparison.OrdinalIgnoreCase))
                .Select(stub => stub.ObjectGuid)
                .ToArray();
        }

        public string[] GetAuxiliaryFileEntries(int nProjectHandle)
        {
            return _auxiliaryFileEntries.Keys.Where(k => k.Item1 == nProjectHandle).Select(k => k.Item2).ToArray();
        }

        public bool ExistsProject(int nProjectHandle) => ProjectHandles.Contains(nProjectHandle);
    }
}
