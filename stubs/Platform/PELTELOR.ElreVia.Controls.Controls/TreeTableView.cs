// Stand-in for the host platform: the tree-table view. Plain form: a tree view whose rows show the
// model's columns as text; it follows the model's events and keeps the selected node.
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class TreeTableView : UserControl
    {
        private readonly TreeView _tree = new TreeView();
        private readonly Dictionary<ITreeTableNode, TreeNode> _viewNodes = new Dictionary<ITreeTableNode, TreeNode>();
        private ITreeTableModel _model;
        private int _nUpdateCount;

        public TreeTableView()
        {
            _tree.Dock = DockStyle.Fill;
            _tree.HideSelection = false;
            _tree.AfterSelect += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
            Controls.Add(_tree);
        }

        public event EventHandler SelectionChanged;

        public ITreeTableModel Model
        {
            get { return _model; }
            set
            {
                if (_model != null)
                {
                    _model.NodesInserted -= OnModelChanged;
                    _model.NodesRemoved -= OnModelChanged;
                    _model.NodesChanged -= OnModelChanged;
                    _model.StructureChanged -= OnStructureChanged;
                }
                _model = value;
                if (_model != null)
                {
                    _model.NodesInserted += OnModelChanged;
                    _model.NodesRemoved += OnModelChanged;
                    _model.NodesChanged += OnModelChanged;
                    _model.StructureChanged += OnStructureChanged;
                }
                Rebuild();
            }
        }

        /// <summary>The model node of the selected row, or null.</summary>
        public ITreeTableNode SelectedModelNode
        {
            get { return (_tree.SelectedNode?.Tag as TreeTableViewNode)?.ModelNode; }
            set
            {
                TreeNode node;
                _tree.SelectedNode = value != null && _viewNodes.TryGetValue(value, out node) ? node : null;
            }
        }

        public ITreeTableNode GetModelNode(TreeTableViewNode node) => node?.ModelNode;

        public void BeginUpdate()
        {
            _nUpdateCount++;
        }

        public void EndUpdate()
        {
            if (_nUpdateCount > 0 && --_nUpdateCount == 0)
                Rebuild();
        }

        /// <summary>The text a row shows: its columns, separated.</summary>
        public string GetRowText(ITreeTableNode node)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; _model != null && i < _model.ColumnCount; i++)
            {
                string st = Convert.ToString(node.GetValue(i));
                if (string.IsNullOrEmpty(st))
                    continue;
                if (sb.Length > 0)
                    sb.Append("  |  ");
                sb.Append(st);
            }
            return sb.ToString();
        }

        private void OnModelChanged(object sender, TreeTableModelEventArgs e)
        {
            if (_nUpdateCount == 0)
                Rebuild();
        }

        private void OnStructureChanged(object sender, EventArgs e)
        {
            if (_nUpdateCount == 0)
                Rebuild();
        }

        private void Rebuild()
        {
            ITreeTableNode selected = SelectedModelNode;
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            _viewNodes.Clear();
            if (_model != null)
                AddChildren(_tree.Nodes, _model.Sentinel);
            _tree.EndUpdate();
            SelectedModelNode = selected;
        }

        private void AddChildren(TreeNodeCollection nodes, ITreeTableNode parent)
        {
            for (int i = 0; i < parent.ChildCount; i++)
            {
                ITreeTableNode child = parent.GetChild(i);
                TreeNode viewNode = new TreeNode(GetRowText(child)) { Tag = new TreeTableViewNode(this, child) };
                _viewNodes[child] = viewNode;
                nodes.Add(viewNode);
                AddChildren(viewNode.Nodes, child);
                viewNode.Expand();
            }
        }
    }
}
