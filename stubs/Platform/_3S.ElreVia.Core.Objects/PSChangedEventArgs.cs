// Stand-in for the host platform: the changes of the project structure in one step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core.Objects
{
    public enum PSChangeAction
    {
        Insert,
        Remove,
        Replace,
        Modify,
        Modified = Modify,
        Moved,
        /// <summary>The names 048's editor view monitor gives an inserted and a removed node.</summary>
        Created = Insert,
        Deleted = Remove,
        /// <summary>The name 048's visualisation task settings give an inserted node.</summary>
        Add = Insert,
        /// <summary>A node's children changed (one was inserted below it or removed).</summary>
        ChildChanged
    }

    [Flags]
    public enum FindChangesFlags
    {
        None = 0,
        IgnoreChildren = 1
    }

    public interface IPSChange
    {
        PSChangeAction Action { get; }

        IPSNode AffectedNode { get; }
    }

    public class PSChangedEventArgs : EventArgs
    {
        public PSChangedEventArgs(IPSChange[] changes)
        {
            Changes = changes;
        }

        public IPSChange[] Changes { get; }

        /// <summary>The changes of that action to the node's parents (IgnoreChildren: not to the node's own children).</summary>
        public IPSChange[] FindChanges(IPSNode node, FindChangesFlags flags, PSChangeAction action)
        {
            return Changes.Where(c => c.Action == action && node is PSNode child && child.Ancestors().Contains(c.AffectedNode.ObjectGuid)).ToArray();
        }
    }
}
