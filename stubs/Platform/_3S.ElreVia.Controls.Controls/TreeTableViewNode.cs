// Stand-in for the host platform: a row of a tree-table control: the model node it shows, its cell values and its child rows.
using System.Collections.Generic;
using System.Drawing;

namespace _3S.ElreVia.Controls.Controls
{
    public class TreeTableViewNode
    {
        private readonly List<TreeTableViewNode> _nodes = new List<TreeTableViewNode>();

        internal TreeTableViewNode(TreeTableView view, TreeTableViewNode parent, ITreeTableNode modelNode)
        {
            View = view;
            Parent = parent;
            ModelNode = modelNode;
            for (int i = 0; i < modelNode.ChildCount; i++)
            {
                _nodes.Add(new TreeTableViewNode(view, this, modelNode.GetChild(i)));
            }
        }

        public TreeTableView View { get; }

        public TreeTableViewNode Parent { get; }

        internal ITreeTableNode ModelNode { get; }

        public IList<TreeTableViewNode> Nodes => _nodes;

        public bool Expanded { get; set; }

        public bool Selected { get; set; }

        /// <summary>The values of the cells, read from the model node.</summary>
        public IList<object> CellValues
        {
            get
            {
                var values = new List<object>();
                int nColumns = View.Model == null ? 0 : View.Model.ColumnCount;
                for (int i = 0; i < nColumns; i++)
                {
                    values.Add(ModelNode.GetValue(i));
                }
                return values;
            }
        }

        /// <summary>Expands the rows above it, so that it is shown.</summary>
        public void EnsureVisible()
        {
            for (TreeTableViewNode parent = Parent; parent != null; parent = parent.Parent)
            {
                parent.Expanded = true;
            }
            View.Invalidate();
        }

        public void Expand()
        {
            Expanded = true;
            View.Invalidate();
        }

        public void Collapse()
        {
            Expanded = false;
            View.Invalidate();
        }

        /// <summary>The rectangle of the cell in the view (its row and its column).</summary>
        public Rectangle GetBounds(int nColumnIndex, CellBoundsPortion portion)
        {
            int nRow = View.VisibleRows().IndexOf(this);
            View.GetColumnExtent(nColumnIndex, out int nLeft, out int nWidth);
            return new Rectangle(nLeft, nRow * View.RowHeight, nWidth, View.RowHeight);
        }
    }
}
