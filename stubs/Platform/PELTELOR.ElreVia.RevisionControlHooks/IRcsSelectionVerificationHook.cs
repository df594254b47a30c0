// Stand-in for the host platform: the revision-control add-on's selection hooks and its virtual project nodes.
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.RevisionControlHooks
{
    public enum RcsSelectionVerificationAction
    {
        Commit,
        Add,
        Update,
        ExtractBaseVersion,
        Revert,
        VerifyOnCommit,
        OnUserModification
    }

    [Flags]
    public enum VirtualProjectNodeType
    {
        None = 0,
        Object = 1,
        Folder = 2
    }

    public interface IRcsVirtualProjectNode
    {
        VirtualProjectNodeType NodeType { get; }
        IRcsVirtualObjectDataNode PartialObjectDataNode { get; }
        IRcsVirtualProjectNode RootNode { get; }
        IEnumerable<IRcsVirtualProjectNode> ChildNodes { get; }
        bool IsDirty { get; }
        string BaseRevisionID { get; }
        string Url { get; }

        /// <summary>Whether the node stands for an object (an IRcsVirtualObjectNode).</summary>
        bool IsObjectNode { get; }
        bool IsAdded { get; }
        bool HasModifiedContent { get; }

        /// <summary>The node above, or null at the root.</summary>
        IRcsVirtualProjectNode ParentNode { get; }
    }

    /// <summary>A node that stands for an object of the project.</summary>
    public interface IRcsVirtualObjectNode : IRcsVirtualProjectNode
    {
        int ProjectHandle { get; }
        Guid ObjectGuid { get; }
    }

    public interface IRcsVirtualObjectDataNode : IRcsVirtualProjectNode
    {
        Type ObjectType { get; }
        Type BaseObjectType { get; }
        object Object { get; }
        object BaseObject { get; }
        string Name { get; }
    }

    public interface IRcsSelectionVerificationArgs
    {
        RcsSelectionVerificationAction Action { get; }
        IEnumerable<IRcsVirtualProjectNode> UserWantsToSelect { get; }
        IEnumerable<IRcsVirtualProjectNode> HooksWantToSelect { get; }
        IEnumerable<IRcsVirtualProjectNode> UserWantsToDeSelect { get; }
        IEnumerable<IRcsVirtualProjectNode> HooksWantToDeSelect { get; }

        /// <summary>The project as the revision control sees it (its RootNode is the top).</summary>
        IRcsVirtualProjectNode VirtualProject { get; }
        void RequestSelection(IRcsVirtualProjectNode node, IRcsVirtualProjectNode reason, string stReason);
        void RequestDeSelection(IRcsVirtualProjectNode node, IRcsVirtualProjectNode reason, string stReason);
    }

    public interface IRcsSelectionVerificationArgsWithUrlAndRevision : IRcsSelectionVerificationArgs
    {
        void RequestSelection(IRcsVirtualProjectNode node, IRcsVirtualProjectNode reason, string stReason, string stUrl, string stRevisionID);
    }

    public interface IRcsSelectionVerificationHook
    {
        void VerifySelection(IRcsSelectionVerificationArgs args);
    }
}
