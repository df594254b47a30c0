// Stand-in for the host platform: a node of the in-memory object manager's project structure.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Objects
{
    public class PSNode : IPSNode
    {
        private readonly ObjectManager _objects;

        internal PSNode(ObjectManager objects, int projectHandle, Guid objectGuid)
        {
            _objects = objects;
            ProjectHandle = projectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        public Type ObjectType => _objects.GetMetaObjectStub(ProjectHandle, ObjectGuid).ObjectType;

        public IObject GetObject(bool bToModify)
        {
            return bToModify ? _objects.GetObjectToModify(ProjectHandle, ObjectGuid).Object : _objects.GetObjectToRead(ProjectHandle, ObjectGuid).Object;
        }

        /// <summary>The GUIDs of the objects above this node, the parent first.</summary>
        public IPSNode ParentNode
        {
            get
            {
                Guid parent = _objects.GetMetaObjectStub(ProjectHandle, ObjectGuid).ParentObjectGuid;
                return parent == Guid.Empty ? null : new PSNode(_objects, ProjectHandle, parent);
            }
        }

        public bool IsFolder => typeof(IFolderObject).IsAssignableFrom(ObjectType);

        public string GetName(bool bQualified)
        {
            string name = _objects.GetMetaObjectStub(ProjectHandle, ObjectGuid).Name;
            return bQualified && ParentNode != null ? ParentNode.GetName(true) + "." + name : name;
        }

        public int Index => _objects.GetMetaObjectStub(ProjectHandle, ObjectGuid).Index;

        public IPSNode[] GetNodes()
        {
            Guid[] children = _objects.GetMetaObjectStub(ProjectHandle, ObjectGuid).SubObjectGuids;
            return Array.ConvertAll(children, child => (IPSNode)new PSNode(_objects, ProjectHandle, child));
        }

        public void Move(IPSNode newParentNode, int nIndex) => _objects.MoveObject(ProjectHandle, ObjectGuid, newParentNode.ObjectGuid, nIndex);

        public void PasteFromStream(System.IO.Stream stream, object insertBefore, object context)
        {
            _objects.PasteFromStream(ProjectHandle, ObjectGuid, stream);
        }

        public IObject GetObject() => GetObject(false);

        public IEnumerable<Guid> Ancestors()
        {
            for (Guid parent = _objects.GetMetaObjectStub(ProjectHandle, ObjectGuid).ParentObjectGuid; parent != Guid.Empty;
                 parent = _objects.GetMetaObjectStub(ProjectHandle, parent).ParentObjectGuid)
            {
                yield return parent;
            }
        }
    }
}
