// Stand-in for the host platform: the structure of one project of the in-memory object manager;
// nodes are found, copied into a stream and removed through the object manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace _3S.ElreVia.Core.Objects
{
    public class ProjectStructure : IProjectStructure4
    {
        private readonly ObjectManager _objects;
        private readonly int _projectHandle;

        internal ProjectStructure(ObjectManager objects, int projectHandle)
        {
            _objects = objects;
            _projectHandle = projectHandle;
        }

        public event EventHandler<PSChangedEventArgs> Changed;

        public IPSNode FindNode(Guid objectGuid, bool bRecursive)
        {
            if (!_objects.ExistsObject(_projectHandle, objectGuid)
                || (!bRecursive && _objects.GetMetaObjectStub(_projectHandle, objectGuid).ParentObjectGuid != Guid.Empty))
            {
                return null;
            }
            return new PSNode(_objects, _projectHandle, objectGuid);
        }

        // Each change of the in-memory object manager is a transaction of its own.
        public event EventHandler<PSChangedEventArgs> TransactionCompleted;

        internal void OnChanged(IPSChange change)
        {
            var args = new PSChangedEventArgs(new[] { change });
            Changed?.Invoke(this, args);
            TransactionCompleted?.Invoke(this, args);
        }

        internal sealed class Change : IPSChange
        {
            internal Change(PSChangeAction action, IPSNode affectedNode)
            {
                Action = action;
                AffectedNode = affectedNode;
            }

            public PSChangeAction Action { get; }

            public IPSNode AffectedNode { get; }
        }

        public void CopyToStream(IPSNode[] nodes, Stream stream, bool bRecursive)
        {
            _objects.CopyToStream(_projectHandle, nodes.Select(node => node.ObjectGuid), stream, bRecursive);
        }

        public void RemoveNodes(IPSNode[] nodes)
        {
            foreach (IPSNode node in nodes)
            {
                _objects.RemoveObject(node.ProjectHandle, node.ObjectGuid);
            }
        }
    }
}
