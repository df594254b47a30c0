// Stand-in for the host platform: the plain tree-table model: its columns and its root nodes, held under a sentinel node.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class DefaultTreeTableModel
    {
        private readonly List<TreeTableColumn> _columns = new List<TreeTableColumn>();
        private readonly SentinelNode _sentinel = new SentinelNode();

        public event TreeTableModelEventHandler NodesInserted;

        public event TreeTableModelEventHandler NodesRemoved;

        public IList<TreeTableColumn> Columns => _columns;

        /// <summary>The invisible node whose children are the root nodes.</summary>
        public ITreeTableNode Sentinel => _sentinel;

        public void AddColumn(string stText, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
        {
            _columns.Add(new TreeTableColumn(stText, alignment, renderer, editor, bEditable));
        }

        public void InsertRootNode(int nIndex, ITreeTableNode node)
        {
            _sentinel.Children.Insert(nIndex, node);
            NodesInserted?.Invoke(this, new TreeTableModelEventArgs(null, nIndex, node));
        }

        public void RemoveRootNode(int nIndex)
        {
            var node = (ITreeTableNode)_sentinel.Children[nIndex];
            _sentinel.Children.RemoveAt(nIndex);
            NodesRemoved?.Invoke(this, new TreeTableModelEventArgs(null, nIndex, node));
        }

        /// <summary>Removes the root node; one that is no root node leaves the model as it is.</summary>
        public void RemoveRootNode(ITreeTableNode node)
        {
            int nIndex = _sentinel.Children.IndexOf(node);
            if (nIndex >= 0)
                RemoveRootNode(nIndex);
        }

        private sealed class SentinelNode : ITreeTableNode
        {
            internal ArrayList Children { get; } = new ArrayList();

            public ITreeTableNode Parent => null;

            public int ChildCount => Children.Count;

            public bool HasChildren => Children.Count > 0;

            public ITreeTableNode GetChild(int nIndex) => (ITreeTableNode)Children[nIndex];

            public int GetIndex(ITreeTableNode node) => Children.IndexOf(node);

            public object GetValue(int nColumnIndex) => null;

            public void SetValue(int nColumnIndex, object value)
            {
            }

            public bool IsEditable(int nColumnIndex) => false;

            public void SwapChildren(int nIndex1, int nIndex2)
            {
                object node = Children[nIndex1];
                Children[nIndex1] = Children[nIndex2];
                Children[nIndex2] = node;
            }
        }
    }
}
