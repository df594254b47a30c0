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
        public event EventHandler<PSChangedEventArgs> Changed;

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

        internal ObjectManager Objects { get; set; }

        internal int ProjectHandle { get; set; }

        public IPSNode FindNode(Guid objectGuid, bool bRecursive)
        {
            return Objects.ExistsObject(ProjectHandle, objectGuid) ? new PSNode(Objects, ProjectHandle, objectGuid) : null;
        }

        public void CopyToStream(IPSNode[] nodes, Stream stream, bool bRecursive)
        {
            Objects.CopyToStream(ProjectHandle, nodes.Select(node => node.ObjectGuid), stream, bRecursive);
        }

        public void RemoveNodes(IPSNode[] nodes)
        {
            foreach (IPSNode node in nodes)
            {
                Objects.RemoveObject(node.ProjectHandle, node.ObjectGuid);
            }
        }
    }
}
