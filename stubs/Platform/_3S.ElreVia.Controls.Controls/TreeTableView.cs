// Stand-in for the host platform: a tree-table control. It keeps a view node for every node of its model (rebuilt when
// the model tells of a change) and draws each visible row through the column renderers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace _3S.ElreVia.Controls.Controls
{
    public class TreeTableView : Control
    {
        private AbstractTreeTableModel _model;
        private readonly List<TreeTableViewNode> _nodes = new List<TreeTableViewNode>();

        public TreeTableView()
        {
            RowHeight = 18;
        }

        public int RowHeight { get; set; }

        public event EventHandler SelectionChanged;

        public event TreeTableViewEditEventHandler AfterEditAccepted;

        public BorderStyle BorderStyle { get; set; }

        public bool DoNotShrinkColumnsAutomatically { get; set; }

        public bool GridLines { get; set; }

        public ColumnHeaderStyle HeaderStyle { get; set; }

        public bool HideSelection { get; set; }

        public bool ImmediateEdit { get; set; }

        public int Indent { get; set; }

        public bool KeepColumnWidthsAdjusted { get; set; }

        public bool MultiSelect { get; set; }

        public bool OpenEditOnDblClk { get; set; }

        public bool ReadOnly { get; set; }

        public bool Scrollable { get; set; }

        public bool ShowLines { get; set; }

        public bool ShowPlusMinus { get; set; }

        public bool ShowRootLines { get; set; }

        /// <summary>The columns of the model, with their headers.</summary>
        public IList<ColumnHeader> Columns
        {
            get
            {
                var columns = new List<ColumnHeader>();
                if (_model != null)
                {
                    foreach (TreeTableColumn column in _model.UnderlyingModel.Columns)
                    {
                        columns.Add(new ColumnHeader { Text = column.Text, TextAlign = column.Alignment });
                    }
                }
                return columns;
            }
        }

        /// <summary>The selected rows, top to bottom.</summary>
        public IList<TreeTableViewNode> SelectedNodes => VisibleRows().FindAll(n => n.Selected);

        /// <summary>The first row.</summary>
        public TreeTableViewNode TopNode => _nodes.Count > 0 ? _nodes[0] : null;

        private int _updateDepth;

        public void BeginUpdate()
        {
            _updateDepth++;
        }

        public void EndUpdate()
        {
            if (_updateDepth > 0 && --_updateDepth == 0)
            {
                Invalidate();
            }
        }

        public void ExpandAll()
        {
            SetExpanded(_nodes, true);
            Invalidate();
        }

        public void CollapseAll()
        {
            SetExpanded(_nodes, false);
            Invalidate();
        }

        private static void SetExpanded(IEnumerable<TreeTableViewNode> nodes, bool bExpanded)
        {
            foreach (TreeTableViewNode node in nodes)
            {
                node.Expanded = bExpanded;
                SetExpanded(node.Nodes, bExpanded);
            }
        }

        /// <summary>The columns share the width evenly, so there is nothing to adjust.</summary>
        public void AdjustColumnWidth(int nColumnIndex, bool bIncludeHeader)
        {
            Invalidate();
        }

        /// <summary>Selects the rows; tells the listeners that the selection changed.</summary>
        public void Select(params TreeTableViewNode[] nodes)
        {
            foreach (TreeTableViewNode row in VisibleRows())
            {
                row.Selected = Array.IndexOf(nodes, row) >= 0;
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Stores an edited value in the model node and tells the listeners.</summary>
        public void AcceptEdit(TreeTableViewNode node, int nColumnIndex, object value)
        {
            node.ModelNode.SetValue(nColumnIndex, value);
            AfterEditAccepted?.Invoke(this, new TreeTableViewEditEventArgs(node, nColumnIndex));
            Invalidate();
        }

        public AbstractTreeTableModel Model
        {
            get { return _model; }
            set
            {
                if (_model != null)
                {
                    _model.NodesChanged -= OnModelChanged;
                    _model.NodesInserted -= OnModelChanged;
                    _model.NodesRemoved -= OnModelChanged;
                    _model.StructureChanged -= OnModelChanged;
                }
                _model = value;
                if (_model != null)
                {
                    _model.NodesChanged += OnModelChanged;
                    _model.NodesInserted += OnModelChanged;
                    _model.NodesRemoved += OnModelChanged;
                    _model.StructureChanged += OnModelChanged;
                }
                Rebuild();
            }
        }

        /// <summary>The view nodes of the root nodes.</summary>
        public IList<TreeTableViewNode> Nodes => _nodes;

        public ITreeTableNode GetModelNode(TreeTableViewNode node)
        {
            return node?.ModelNode;
        }

        /// <summary>The view node of a model node, or null when it is not shown.</summary>
        public TreeTableViewNode GetViewNode(ITreeTableNode modelNode)
        {
            return Find(_nodes, modelNode);
        }

        private static TreeTableViewNode Find(IEnumerable<TreeTableViewNode> nodes, ITreeTableNode modelNode)
        {
            foreach (TreeTableViewNode node in nodes)
            {
                if (node.ModelNode == modelNode)
                {
                    return node;
                }
                TreeTableViewNode found = Find(node.Nodes, modelNode);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private void OnModelChanged(object sender, TreeTableModelEventArgs e)
        {
            Rebuild();
        }

        private void Rebuild()
        {
            _nodes.Clear();
            if (_model != null)
            {
                ITreeTableNode sentinel = _model.Sentinel;
                for (int i = 0; i < sentinel.ChildCount; i++)
                {
                    _nodes.Add(new TreeTableViewNode(this, null, sentinel.GetChild(i)));
                }
            }
            Invalidate();
        }

        /// <summary>The visible rows, top to bottom.</summary>
        internal List<TreeTableViewNode> VisibleRows()
        {
            var rows = new List<TreeTableViewNode>();
            AddRows(_nodes, rows);
            return rows;
        }

        private static void AddRows(IEnumerable<TreeTableViewNode> nodes, List<TreeTableViewNode> rows)
        {
            foreach (TreeTableViewNode node in nodes)
            {
                rows.Add(node);
                if (node.Expanded)
                {
                    AddRows(node.Nodes, rows);
                }
            }
        }

        /// <summary>The left edge and width of a column; the columns share the width evenly.</summary>
        internal void GetColumnExtent(int nColumnIndex, out int nLeft, out int nWidth)
        {
            int nColumns = _model == null ? 1 : Math.Max(1, _model.ColumnCount);
            nWidth = ClientSize.Width / nColumns;
            nLeft = nColumnIndex * nWidth;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_model == null)
            {
                return;
            }
            foreach (TreeTableViewNode row in VisibleRows())
            {
                for (int i = 0; i < _model.ColumnCount; i++)
                {
                    _model.UnderlyingModel.Columns[i].Renderer?.DrawCell(row, i, e.Graphics);
                }
            }
        }

        public bool ForceFocusOnClick { get; set; }

        public bool ToggleOnDblClk { get; set; }

        /// <summary>A double-click on an editable cell opens its column's editor there (when the view opens edits so).</summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            List<TreeTableViewNode> rows = VisibleRows();
            int nRow = e.Y / RowHeight;
            if (!OpenEditOnDblClk || ReadOnly || _model == null || nRow >= rows.Count)
            {
                return;
            }
            GetColumnExtent(0, out int nLeft, out int nWidth);
            int nColumn = Math.Min(e.X / Math.Max(1, nWidth), _model.ColumnCount - 1);
            TreeTableColumn column = _model.UnderlyingModel.Columns[nColumn];
            if (column.Editable && column.Editor != null && rows[nRow].ModelNode.IsEditable(nColumn))
            {
                BeginEdit(rows[nRow], nColumn, column.Editor);
            }
        }

        /// <summary>
        /// Shows the editor's control on the cell; Enter or leaving the control accepts the edit (the value the
        /// editor gives is stored in the model node), Escape drops it.
        /// </summary>
        private void BeginEdit(TreeTableViewNode node, int nColumnIndex, ITreeTableViewEditor editor)
        {
            bool bEditComplete = false;
            Control control = editor.BeginEdit(node, nColumnIndex, '\0', ref bEditComplete);
            if (control == null || bEditComplete)
            {
                if (control != null)
                {
                    AcceptEdit(node, nColumnIndex, editor.AcceptEdit(node, control));
                }
                return;
            }
            bool bEnded = false;
            void End(bool bAccept)
            {
                if (bEnded)
                {
                    return;
                }
                bEnded = true;
                Controls.Remove(control);
                if (bAccept)
                {
                    AcceptEdit(node, nColumnIndex, editor.AcceptEdit(node, control));
                }
                control.Dispose();
            }
            control.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    End(e.KeyCode == Keys.Enter);
                }
            };
            control.Leave += (s, e) => End(true);
            Controls.Add(control);
            control.Focus();
        }
    }
}
