// Stand-in for the host platform: the redundancy configuration object of an application. It keeps
// the objects set apart from redundancy and the default areas; the programs and global variable
// lists of its application are local when set apart, global otherwise.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.POUObject;

namespace _3S.ElreVia.Redundancy
{
    public class RedundancyObject : IRedundancyObject2
    {
        private readonly List<INonRedundantArea> _defaultNonRedundantAreas = new List<INonRedundantArea>();

        public IMetaObject MetaObject { get; set; }

        public List<INonRedundantArea> NonRedundantAreas { get; } = new List<INonRedundantArea>();

        public INonRedundantArea[] DefaultNonRedundantAreas => _defaultNonRedundantAreas.ToArray();

        public IList<IRedundantArea> DefaultRedundantAreas { get; set; } = new List<IRedundantArea>();

        public bool LocatedHidden { get; set; }

        public bool WriteSubsequentFlagOnlyBeforeCompile { get; set; }

        public Guid[] GetLocalPrograms() => Programs(typeof(IPOUObject), true);

        public Guid[] GetGlobalPrograms() => Programs(typeof(IPOUObject), false);

        public Guid[] GetLocalGVLs() => Programs(typeof(IGVLObject), true);

        public Guid[] GetGlobalGVLs() => Programs(typeof(IGVLObject), false);

        /// <summary>The programs and global variable lists under redundancy, in the application's order.</summary>
        public Guid[] OrderedRegisteredAreas => Programs(typeof(IObject), false).Where(guid => GetGlobalPrograms().Contains(guid) || GetGlobalGVLs().Contains(guid)).ToArray();

        public void RegisterDefaultRedundantArea(string start, long size)
        {
            DefaultRedundantAreas.Add(new RedundantArea(DefaultRedundantAreas.Count, start, size));
        }

        public void RegisterNonRedundantArea(Guid objectGuid)
        {
            if (!NonRedundantAreas.Any(a => a.ObjectGuid == objectGuid))
                NonRedundantAreas.Add(new NonRedundantArea(objectGuid, MetaObject == null ? null : ComponentManager.Singleton.GetSystemInstance<IObjectManager>().GetMetaObjectStub(MetaObject.ProjectHandle, objectGuid).Name));
        }

        public void UnregisterNonRedundantArea(Guid objectGuid)
        {
            NonRedundantAreas.RemoveAll(a => a.ObjectGuid == objectGuid);
        }

        public void RegisterDefaultNonRedundantArea(string name, ObjectType type)
        {
            _defaultNonRedundantAreas.Add(new NonRedundantArea(Guid.Empty, name));
        }

        public void UnregisterAllDefaultNonRedundantAreas()
        {
            _defaultNonRedundantAreas.Clear();
        }

        /// <summary>The objects of the kind below the object's application, set apart or not.</summary>
        private Guid[] Programs(Type kind, bool local)
        {
            if (MetaObject == null)
                return new Guid[0];
            var objectManager = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            return objectManager.GetAllObjects(MetaObject.ProjectHandle)
                .Select(guid => objectManager.GetMetaObjectStub(MetaObject.ProjectHandle, guid))
                .Where(stub => stub.ParentObjectGuid == MetaObject.ParentObjectGuid && kind.IsAssignableFrom(stub.ObjectType))
                .Where(stub => NonRedundantAreas.Any(a => a.ObjectGuid == stub.ObjectGuid) == local)
                .Select(stub => stub.ObjectGuid)
                .ToArray();
        }

        private sealed class NonRedundantArea : INonRedundantArea
        {
            public NonRedundantArea(Guid objectGuid, string name)
            {
                ObjectGuid = objectGuid;
                Name = name;
            }

            public Guid ObjectGuid { get; }

            public string Name { get; }
        }

        private sealed class RedundantArea : IRedundantArea
        {
            public RedundantArea(long id, string start, long size)
            {
                Id = id;
                Start = start;
                Size = size;
            }

            public long Id { get; }

            public string Start { get; }

            public long Size { get; }
        }
    }
}
