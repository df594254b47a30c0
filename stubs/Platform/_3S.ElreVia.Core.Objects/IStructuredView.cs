// Stand-in for the host platform: a structured view of the project tree (folders and objects) and its nodes.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IStructuredView
    {
        ISVNode GetNode(Guid objectGuid);

        /// <summary>Copies the nodes' objects, with what is below them, into the stream (cut: and removes them).</summary>
        void CopyToStream(ISVNode[] nodes, System.IO.Stream stream, bool bCut);

        /// <summary>Adds copies of what the stream holds below the parent (before the node, or at the end for null); the handler hears of each name conflict.</summary>
        void PasteFromStream(ISVNode parent, System.IO.Stream stream, ISVNode nodeBefore, EventHandler<StructuredViewPasteConflictEventArgs> conflictHandler);
    }

    /// <summary>An object pasted under another name, or with another guid, than its original.</summary>
    public class StructuredViewPasteConflict
    {
        public StructuredViewPasteConflict(Guid originalObjectGuid, Guid newObjectGuid, string originalName, string newName)
        {
            OriginalObjectGuid = originalObjectGuid;
            NewObjectGuid = newObjectGuid;
            OriginalName = originalName;
            NewName = newName;
        }

        public Guid OriginalObjectGuid { get; }

        public Guid NewObjectGuid { get; }

        public string OriginalName { get; }

        public string NewName { get; }
    }

    public class StructuredViewPasteConflictEventArgs : EventArgs
    {
        public StructuredViewPasteConflictEventArgs(StructuredViewPasteConflict[] conflicts)
        {
            Conflicts = conflicts;
        }

        public StructuredViewPasteConflict[] Conflicts { get; }
    }

    public interface ISVNode
    {
        Guid ObjectGuid { get; }

        int ProjectHandle { get; }

        bool IsFolder { get; }

        ISVNode Parent { get; }

        IMetaObject GetObjectToRead();

        /// <summary>Adds an object below this node at index (-1 for the end).</summary>
        void AddObject(Guid objectGuid, IObject obj, string stName, int nIndex);
    }
}
