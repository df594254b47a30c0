// Stand-in for the host platform: the base of a tree-table model: the plain model underneath and the change events the view listens to.
namespace _3S.ElreVia.Controls.Controls
{
    public abstract class AbstractTreeTableModel
    {
        protected AbstractTreeTableModel()
        {
            UnderlyingModel.NodesInserted += (sender, e) => RaiseInserted(e);
            UnderlyingModel.NodesRemoved += (sender, e) => RaiseRemoved(e);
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
    }
}
