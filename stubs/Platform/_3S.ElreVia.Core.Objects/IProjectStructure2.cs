// Stand-in for the host platform: the structure of a project (later version); it tells when a transaction
// of changes is completed; finds a node, and copies nodes into a stream and removes them (pasted again
// with IPSNode.PasteFromStream).
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IProjectStructure2 : IProjectStructure
    {
        /// <summary>The node of the object; null when the project holds no such object.</summary>
        IPSNode FindNode(System.Guid objectGuid, bool bRecursive);

        /// <summary>Writes a copy of the nodes (with what stands below them when recursive) into the stream.</summary>
        void CopyToStream(IPSNode[] nodes, System.IO.Stream stream, bool bRecursive);

        /// <summary>Removes the nodes' objects and what stands below them.</summary>
        void RemoveNodes(IPSNode[] nodes);

        event EventHandler<PSChangedEventArgs> TransactionCompleted;
    }
}
