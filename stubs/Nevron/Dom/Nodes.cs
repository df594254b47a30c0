// Stand-in for the diagram library (Nevron.Dom): the node tree every diagram element stands in,
// identified by unique ids.
using System;
using System.Collections;
using System.Collections.Generic;
using Nevron.Collections;

namespace Nevron.Dom
{
    public interface INNode
    {
        INNode ParentNode { get; }
    }

    public interface INUniquelyIdentifiable
    {
        Guid UniqueId { get; }
    }

    public interface INElement : INNode, INUniquelyIdentifiable
    {
    }

    /// <summary>A list of nodes (the selection, the nodes handed to a command).</summary>
    [Serializable]
    public class NNodeList : NList
    {
        public NNodeList()
        {
        }

        public NNodeList(ICollection nodes) : base(nodes)
        {
        }

        public void AddRange(IEnumerable<INNode> nodes)
        {
            foreach (INNode node in nodes)
            {
                Add(node);
            }
        }
    }

    public class NNodeEventArgs : EventArgs
    {
        public NNodeEventArgs(INNode node)
        {
            Node = node;
        }

        public INNode Node { get; }
    }

    public class NChildNodeEventArgs : EventArgs
    {
        public NChildNodeEventArgs(INNode child)
        {
            Child = child;
        }

        public INNode Child { get; }
    }

    public delegate void NodeEventHandler(NNodeEventArgs args);

    public delegate void ChildNodeEventHandler(NChildNodeEventArgs args);

    public enum ServiceStatus
    {
        Running,
        Paused
    }
}
