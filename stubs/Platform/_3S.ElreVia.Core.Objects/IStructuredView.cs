// Stand-in for the host platform: a structured view of the project tree (folders and objects) and its nodes.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IStructuredView
    {
        ISVNode GetNode(Guid objectGuid);

        Guid StructuredViewGuid { get; }

        /// <summary>Copies the nodes' objects (with what is below them) into the stream.</summary>
        void CopyToStream(ISVNode[] nodes, System.IO.Stream stream, bool bWithChildren);

        /// <summary>
        /// Adds copies of what the stream holds below the parent node (before the node given, or at the end for
        /// null), each with a new guid; the handler hears of the entries whose names were taken.
        /// </summary>
        void PasteFromStream(ISVNode parentNode, System.IO.Stream stream, ISVNode nodeBefore, StructuredViewPasteConflictEventHandler conflict);
    }

    /// <summary>A view that copies its nodes into an archive stream.</summary>
    public interface IStructuredView2 : IStructuredView
    {
        void CopyToStream(ISVNode[] nodes, System.IO.Stream stream, Guid writerGuid, bool bWithChildren, StructuredViewCopyNodeEventHandler progress);
    }

    public interface IStructuredView3 : IStructuredView2
    {
    }

    /// <summary>Copies with the profile and an archive reporter; pastes an archive stream below a node.</summary>
    public interface IStructuredView4 : IStructuredView3
    {
        void CopyToStream(ISVNode[] nodes, System.IO.Stream stream, Guid writerGuid, _3S.ElreVia.Core.Components.Profile profile, string stProfileName, bool bWithChildren, StructuredViewCopyNodeEventHandler progress, _3S.ElreVia.ObjectCommands.IArchiveReporter archiveReporter);

        ISVObjectStream CreateObjectStream();

        void PasteFromStream(ISVNode rootNode, System.IO.Stream stream, Guid readerGuid, StructuredViewPasteNodeEventHandler progress, StructuredViewPasteConflictEventHandler conflict, StructuredViewPasteSkipEventHandler skip);
    }

    /// <summary>Pastes an object stream below a node without an archive file.</summary>
    public interface IStructuredView5 : IStructuredView4
    {
        void PasteFromStream(ISVNode rootNode, ISVObjectStream objectStream, StructuredViewPasteNodeEventHandler progress, StructuredViewPasteConflictEventHandler conflict, StructuredViewPasteSkipEventHandler skip);
    }

    public interface ISVNode
    {
        Guid ObjectGuid { get; }

        int ProjectHandle { get; }

        bool IsFolder { get; }

        ISVNode Parent { get; }

        string Name { get; }

        IStructuredView StructuredView { get; }

        IMetaObject GetObjectToRead();

        /// <summary>Adds an object below this node at index (-1 for the end).</summary>
        void AddObject(Guid objectGuid, IObject obj, string stName, int nIndex);

        IMetaObjectStub GetMetaObjectStub();

        /// <summary>The type of the node's object.</summary>
        Type ObjectType { get; }
    }
}
