// Stand-in for the host platform: a row of the tree-table view, showing one model node.
namespace PELTELOR.ElreVia.Controls.Controls
{
    public class TreeTableViewNode
    {
        internal TreeTableViewNode(TreeTableView view, ITreeTableNode modelNode)
        {
            View = view;
            ModelNode = modelNode;
        }

        public TreeTableView View { get; }

        internal ITreeTableNode ModelNode { get; }

        public object GetValue(int nColumnIndex) => ModelNode.GetValue(nColumnIndex);
    }
}
