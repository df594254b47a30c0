// Stand-in for the host platform: the object manager as the PLCopen XML import uses it: unique
// names within a namespace below a parent, the parent relationship check, the structured view
// over the project tree and the typed object events.
using System;
using System.Linq;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager : IObjectManager13, IObjectRelationshipChecker
    {
        private EventHandler<ObjectEventArgs> _added13;
        private EventHandler<ObjectModifiedEventArgs> _modified13;
        private EventHandler<ObjectMovedEventArgs> _moved13;
        private EventHandler<ObjectRemovedEventArgs> _removed13;
        private EventHandler<ObjectRenamedEventArgs> _renamed13;

        event EventHandler<ObjectEventArgs> IObjectManager13.ObjectAdded { add { _added13 += value; } remove { _added13 -= value; } }

        event EventHandler<ObjectModifiedEventArgs> IObjectManager13.ObjectModified { add { _modified13 += value; } remove { _modified13 -= value; } }

        event EventHandler<ObjectMovedEventArgs> IObjectManager13.ObjectMoved { add { _moved13 += value; } remove { _moved13 -= value; } }

        event EventHandler<ObjectRemovedEventArgs> IObjectManager13.ObjectRemoved { add { _removed13 += value; } remove { _removed13 -= value; } }

        event EventHandler<ObjectRenamedEventArgs> IObjectManager13.ObjectRenamed { add { _renamed13 += value; } remove { _renamed13 -= value; } }

        public string GetUniqueName(int nProjectHandle, Guid parentObjectGuid, Guid objectNamespace, string stName, ref Guid conflictingObjectGuid)
        {
            var siblings = _objects.Values.Where(o => o.ProjectHandle == nProjectHandle && o.ParentObjectGuid == parentObjectGuid && o.Object.Namespace == objectNamespace).ToList();
            MetaObjectStub conflicting = siblings.FirstOrDefault(o => string.Equals(o.Name, stName, StringComparison.OrdinalIgnoreCase));
            if (conflicting == null)
                return stName;
            conflictingObjectGuid = conflicting.ObjectGuid;
            string stUnique;
            for (int i = 1; ; i++)
            {
                stUnique = stName + "_" + i;
                if (!siblings.Any(o => string.Equals(o.Name, stUnique, StringComparison.OrdinalIgnoreCase)))
                    return stUnique;
            }
        }

        public IObjectRelationshipChecker ObjectRelationshipChecker => this;

        public bool AcceptsParentObject(int nProjectHandle, IObjectFactory factory, IObject parentObject) =>
            ProvidersAcceptParentObject(nProjectHandle, factory.ObjectType, factory.EmbeddedObjectTypes, parentObject, -1) ?? factory.AcceptsParentObject(parentObject);

        /// <summary>One view, the project tree, whatever view guid is asked for.</summary>
        public IStructuredView GetStructuredView(int nProjectHandle, Guid structuredViewGuid) => new StructuredView(this, nProjectHandle) { StructuredViewGuid = structuredViewGuid };

        private sealed class StructuredView : IStructuredView
        {
            private readonly ObjectManager _manager;
            private readonly int _projectHandle;

            internal StructuredView(ObjectManager manager, int projectHandle)
            {
                _manager = manager;
                _projectHandle = projectHandle;
            }

            public Guid StructuredViewGuid { get; internal set; }

            public ISVNode GetNode(Guid objectGuid) => _manager.ExistsObject(_projectHandle, objectGuid) ? new Node(this, objectGuid) : null;

            /// <summary>The stream holds the key of the copies, which this process keeps (as one program's clipboard).</summary>
            public void CopyToStream(ISVNode[] nodes, System.IO.Stream stream, bool bWithChildren)
            {
                Guid key = Guid.NewGuid();
                Copies[key] = nodes.Select(n => Copy(_manager.Get(_projectHandle, n.ObjectGuid), bWithChildren)).ToList();
                new System.IO.BinaryWriter(stream).Write(key.ToByteArray());
            }

            /// <summary>A name already taken below the parent gets a free variant, and the handler is told of the entry.</summary>
            public void PasteFromStream(ISVNode parentNode, System.IO.Stream stream, ISVNode nodeBefore, StructuredViewPasteConflictEventHandler conflict)
            {
                var key = new Guid(new System.IO.BinaryReader(stream).ReadBytes(16));
                int index = nodeBefore == null ? -1 : _manager.Get(_projectHandle, nodeBefore.ObjectGuid).Index;
                foreach (CopiedObject copy in Copies[key])
                {
                    Guid conflicting = Guid.Empty;
                    IObject obj = copy.Clone();
                    string name = _manager.GetUniqueName(_projectHandle, parentNode.ObjectGuid, obj.Namespace, copy.Name, ref conflicting);
                    var pasted = new CopiedObject { Name = name, Object = obj, NewObjectGuid = Paste(parentNode.ObjectGuid, copy, obj, name, index) };
                    if (conflicting != Guid.Empty)
                        conflict?.Invoke(this, new StructuredViewPasteConflictEventArgs(new ISVObjectStreamEntry[] { pasted }));
                }
            }

            private static readonly System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.List<CopiedObject>> Copies =
                new System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.List<CopiedObject>>();

            private CopiedObject Copy(MetaObjectStub stub, bool withChildren) => new CopiedObject
            {
                Name = stub.Name,
                Object = stub.Object,
                Children = withChildren ? stub.SubObjects.Select(g => Copy(_manager.Get(_projectHandle, g), true)).ToList() : new System.Collections.Generic.List<CopiedObject>()
            };

            private Guid Paste(Guid parentGuid, CopiedObject copy, IObject obj, string name, int index)
            {
                Guid newGuid = _manager.AddObject(_projectHandle, parentGuid, Guid.NewGuid(), obj, name, index);
                foreach (CopiedObject child in copy.Children)
                    Paste(newGuid, child, child.Clone(), child.Name, -1);
                return newGuid;
            }

            /// <summary>An object as copied, with what was below it.</summary>
            private sealed class CopiedObject : ISVObjectStreamEntry
            {
                public string Name { get; set; }

                public IObject Object { get; set; }

                public Guid NewObjectGuid { get; set; }

                public System.Collections.Generic.List<CopiedObject> Children { get; set; } = new System.Collections.Generic.List<CopiedObject>();

                /// <summary>A new instance of the object where it can be cloned, else the object itself.</summary>
                public IObject Clone() => Object is ICloneable cloneable ? (IObject)cloneable.Clone() : Object;
            }

            private sealed class Node : ISVNode
            {
                private readonly StructuredView _view;

                internal Node(StructuredView view, Guid objectGuid)
                {
                    _view = view;
                    ObjectGuid = objectGuid;
                }

                public Guid ObjectGuid { get; }

                public int ProjectHandle => _view._projectHandle;

                public bool IsFolder => GetObjectToRead().Object is IFolderObject;

                public ISVNode Parent => _view.GetNode(_view._manager.GetMetaObjectStub(_view._projectHandle, ObjectGuid).ParentObjectGuid);

                public string Name => _view._manager.GetMetaObjectStub(_view._projectHandle, ObjectGuid).Name;

                public IStructuredView StructuredView => _view;

                public IMetaObject GetObjectToRead() => _view._manager.GetObjectToRead(_view._projectHandle, ObjectGuid);

                public void AddObject(Guid objectGuid, IObject obj, string stName, int nIndex) => _view._manager.AddObject(_view._projectHandle, ObjectGuid, objectGuid, obj, stName, nIndex);

                public IMetaObjectStub GetMetaObjectStub() => _view._manager.GetMetaObjectStub(_view._projectHandle, ObjectGuid);

                public Type ObjectType => GetMetaObjectStub().ObjectType;
            }
        }
    }
}
