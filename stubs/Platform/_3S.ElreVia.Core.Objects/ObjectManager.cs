// Stand-in for the host platform: the object manager, holding each project's objects and
// auxiliary file entries in memory. Objects are not copied: one taken for modification is the
// stored object itself, and SetObject tells that it was saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Objects
{
    [TypeGuid("{d4349d80-f2a8-4ac3-82ee-972340d354bf}")]
    [SystemInterface("_3S.ElreVia.Core.Objects.IObjectManager")]
    public class ObjectManager : IObjectManager6
    {
        private readonly Dictionary<(int, Guid), MetaObjectStub> _objects = new Dictionary<(int, Guid), MetaObjectStub>();
        private readonly Dictionary<(int, string), byte[]> _auxiliaryFileEntries = new Dictionary<(int, string), byte[]>();

        public event Action<IMetaObject> ObjectModified;

        /// <summary>Adds an object below parentGuid (Guid.Empty for the top level) at index (-1 for the end).</summary>
        public Guid AddObject(int projectHandle, Guid parentGuid, Guid objectGuid, IObject obj, string name, int index)
        {
            var stub = new MetaObjectStub(projectHandle, objectGuid, parentGuid, name, obj);
            _objects.Add((projectHandle, objectGuid), stub);
            if (parentGuid != Guid.Empty)
            {
                var siblings = _objects[(projectHandle, parentGuid)].SubObjects;
                siblings.Insert(index < 0 ? siblings.Count : index, objectGuid);
            }
            return objectGuid;
        }

        public bool ExistsObject(int projectHandle, Guid objectGuid) => _objects.ContainsKey((projectHandle, objectGuid));

        public IMetaObjectStub GetMetaObjectStub(int projectHandle, Guid objectGuid) => Get(projectHandle, objectGuid);

        public Guid[] GetAllObjects(int projectHandle) => _objects.Keys.Where(k => k.Item1 == projectHandle).Select(k => k.Item2).ToArray();

        public IMetaObject GetObjectToRead(int projectHandle, Guid objectGuid) => new MetaObject(Get(projectHandle, objectGuid), false);

        public IMetaObject GetObjectToModify(int projectHandle, Guid objectGuid) => new MetaObject(Get(projectHandle, objectGuid), true);

        public void SetObject(IMetaObject metaObject, bool commit, object hint)
        {
            if (!metaObject.IsToModify)
            {
                throw new InvalidOperationException("The object " + metaObject.Name + " was not taken for modification.");
            }
            ObjectModified?.Invoke(metaObject);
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
    }
}
