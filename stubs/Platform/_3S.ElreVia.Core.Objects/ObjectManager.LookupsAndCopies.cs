// Stand-in for the host platform: the in-memory object manager's property event (the stand-in
// changes no object properties, so ObjectPropertyModified is not raised), objects by name, the
// auxiliary file entries' names and the projects it holds; RemoveObject and RenameObject are in
// ObjectManager.cs. Copying objects into a stream keeps the copy here and writes its key into the
// stream; pasting adds the copy again, with new guids, below another object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        public event ObjectPropertyEventHandler ObjectPropertyModified;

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

        private readonly Dictionary<Guid, List<(Guid Guid, Guid Parent, string Name, IObject Object)>> _copies = new Dictionary<Guid, List<(Guid, Guid, string, IObject)>>();

        internal void CopyToStream(int projectHandle, IEnumerable<Guid> objectGuids, Stream stream, bool recursive)
        {
            var copy = new List<(Guid, Guid, string, IObject)>();
            foreach (Guid objectGuid in objectGuids)
            {
                Collect(projectHandle, objectGuid, Guid.Empty, recursive, copy);
            }

            Guid key = Guid.NewGuid();
            _copies[key] = copy;
            stream.Write(key.ToByteArray(), 0, 16);
        }

        private void Collect(int projectHandle, Guid objectGuid, Guid parentGuid, bool recursive, List<(Guid, Guid, string, IObject)> copy)
        {
            MetaObjectStub stub = Get(projectHandle, objectGuid);
            copy.Add((objectGuid, parentGuid, stub.Name, Copy(stub.Object)));
            foreach (Guid child in recursive ? stub.SubObjectGuids : new Guid[0])
            {
                Collect(projectHandle, child, objectGuid, true, copy);
            }
        }

        private static IObject Copy(IObject obj) => obj is ICloneable cloneable ? (IObject)cloneable.Clone() : obj;

        internal void PasteFromStream(int projectHandle, Guid parentGuid, Stream stream)
        {
            var key = new byte[16];
            stream.Read(key, 0, 16);
            var newGuids = new Dictionary<Guid, Guid>();
            foreach (var entry in _copies[new Guid(key)])
            {
                newGuids[entry.Guid] = Guid.NewGuid();
                AddObject(projectHandle, entry.Parent == Guid.Empty ? parentGuid : newGuids[entry.Parent], newGuids[entry.Guid], Copy(entry.Object), entry.Name, -1);
            }
        }
    }
}
