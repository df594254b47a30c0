// Stand-in for the host platform: the base of a tree-table model: the plain model underneath and the change events the view listens to.
namespace PELTELOR.ElreVia.Controls.Controls
{
    public abstract class AbstractTreeTableModel
    {
        protected AbstractTreeTableModel()
        {
            UnderlyingModel.NodesInserted += (sender, e) => NodesInserted?.Invoke(this, e);
            UnderlyingModel.NodesRemoved += (sender, e) => NodesRemoved?.Invoke(this, e);
        }

        public DefaultTreeTableModel UnderlyingModel { get; } = new DefaultTreeTableModel();

        public event TreeTableModelEventHandler NodesInserted;

        public event TreeTableModelEventHandler NodesRemoved;

        public ITreeTableNode Sentinel => UnderlyingModel.Sentinel;
    }
}
