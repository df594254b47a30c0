// Stand-in for the host platform: the node and model interfaces of the tree-table control.
using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public interface ITreeTableNode
    {
        int ChildCount { get; }

        bool HasChildren { get; }

        ITreeTableNode Parent { get; }

        object GetValue(int nColumnIndex);

        ITreeTableNode GetChild(int nIndex);

        int GetIndex(ITreeTableNode node);

        bool IsEditable(int nColumnIndex);

        void SetValue(int nColumnIndex, object value);

        void SwapChildren(int nIndex1, int nIndex2);
    }

    public interface ITreeTableModel
    {
        int ColumnCount { get; }

        /// <summary>The invisible root; its children are the top-level rows.</summary>
        ITreeTableNode Sentinel { get; }

        string GetColumnName(int nColumnIndex);

        event TreeTableModelEventHandler NodesInserted;

        event TreeTableModelEventHandler NodesRemoved;

        event TreeTableModelEventHandler NodesChanged;

        event EventHandler StructureChanged;
    }

    public delegate void TreeTableModelEventHandler(object sender, TreeTableModelEventArgs e);

    public class TreeTableModelEventArgs : EventArgs
    {
        public TreeTableModelEventArgs(ITreeTableNode parentNode, int nIndex, ITreeTableNode node)
        {
            ParentNode = parentNode;
            Index = nIndex;
            Node = node;
        }

        public ITreeTableNode ParentNode { get; }

        public int Index { get; }

        public ITreeTableNode Node { get; }

        /// <summary>The node that changed (the node under its parent).</summary>
        public ITreeTableNode Child => Node;

        /// <summary>Where the node that changed sits under its parent.</summary>
        public int ChildIndex => Index;
    }
}
