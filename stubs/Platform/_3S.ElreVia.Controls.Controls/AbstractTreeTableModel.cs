// Stand-in for the host platform: the base of a tree-table model: the plain model underneath and the change events the view listens to.
namespace _3S.ElreVia.Controls.Controls
{
    public abstract class AbstractTreeTableModel
    {
        protected AbstractTreeTableModel()
        {
            UnderlyingModel.NodesInserted += (sender, e) => RaiseInserted(e);
            UnderlyingModel.NodesRemoved += (sender, e) => RaiseRemoved(e);
            UnderlyingModel.StructureChanged += (sender, e) => RaiseStructureChanged(e);
        }

        public DefaultTreeTableModel UnderlyingModel { get; } = new DefaultTreeTableModel();

        public event TreeTableModelEventHandler NodesChanged;

        public event TreeTableModelEventHandler NodesInserted;

        public event TreeTableModelEventHandler NodesRemoved;

        public event TreeTableModelEventHandler StructureChanged;

        public int ColumnCount => UnderlyingModel.ColumnCount;

        public ITreeTableNode Sentinel => UnderlyingModel.Sentinel;

        public void RaiseChanged(TreeTableModelEventArgs e)
        {
            NodesChanged?.Invoke(this, e);
        }

        public void RaiseInserted(TreeTableModelEventArgs e)
        {
            NodesInserted?.Invoke(this, e);
        }

        public void RaiseRemoved(TreeTableModelEventArgs e)
        {
            NodesRemoved?.Invoke(this, e);
        }

        public void RaiseStructureChanged(TreeTableModelEventArgs e)
        {
            StructureChanged?.Invoke(this, e);
        }

        /// <summary>Orders the children of the node (the root nodes for null) by the comparer, and their children too if asked.</summary>
        public void Sort(ITreeTableNode node, bool bRecursive, System.Collections.IComparer comparer)
        {
            SortChildren(node ?? Sentinel, bRecursive, comparer);
            RaiseStructureChanged(new TreeTableModelEventArgs(null, -1, null));
        }

        private static void SortChildren(ITreeTableNode node, bool bRecursive, System.Collections.IComparer comparer)
        {
            for (int i = 1; i < node.ChildCount; i++)
            {
                for (int j = i; j > 0 && comparer.Compare(node.GetChild(j - 1), node.GetChild(j)) > 0; j--)
                {
                    node.SwapChildren(j - 1, j);
                }
            }
            if (bRecursive)
            {
                for (int i = 0; i < node.ChildCount; i++)
                {
                    SortChildren(node.GetChild(i), true, comparer);
                }
            }
        }
    }
}
