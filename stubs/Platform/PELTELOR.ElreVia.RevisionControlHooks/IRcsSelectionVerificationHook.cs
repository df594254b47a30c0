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
        Revert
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
