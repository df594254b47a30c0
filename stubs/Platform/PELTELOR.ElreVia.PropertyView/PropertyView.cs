// Stand-in for the host platform: the property view, a view of the frame that shows the property nodes of the editor
// in front (the provider's root nodes, one a selected element; a row for each property of the first, its name and
// value) and follows the editor in front. A value the user types in a row is handed to the listeners of
// ChangedViewProperties as a change of that property of every root node (the editor writes it to its elements).
// A row whose item names an editor (its editor factory and GUID) is edited with that editor instead: a click begins
// the edit of a one-click editor; an edit the editor completes as it begins (a dialog) hands on the value it accepts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.PropertyView
{
    public class PropertyView : UserControl, IView, IPropertyViewEx3
    {
        private const int VALUE_COLUMN = 1;

        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        private IPropertyViewModelProvider _provider;
        private IPropertyViewNode[] _roots = new IPropertyViewNode[0];
        private bool _bFilling;

        public PropertyView()
        {
            _grid.Columns.Add("Name", "Property");
            _grid.Columns.Add("Value", "Value");
            _grid.Columns[0].ReadOnly = true;
            _grid.CellValueChanged += OnCellValueChanged;
            _grid.CellBeginEdit += OnCellBeginEdit;
            _grid.CellClick += OnCellClick;
            Controls.Add(_grid);
            if (SystemInstances.Engine.Frame is IFrame8 frame)
                frame.ActiveViewChanged += OnActiveViewChanged;
            CheckEditorViewInFront();
        }

        public Control Control => this;

        public string Caption => "Properties";

        /// <summary>The grid edits its values by its own keys; the frame's standard commands are not taken.</summary>
        public bool CanExecuteStandardCommand(Guid commandGuid) => false;

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        public event PropertyViewModelEventHandler ChangedViewProperties;

        /// <summary>Reads the root nodes of the provider again and shows the properties of the first.</summary>
        public void UpdateModel()
        {
            _roots = _provider?.PropertyRootNodes ?? new IPropertyViewNode[0];
            IPropertyViewNode first = _roots.FirstOrDefault();
            int nCount = first?.ChildCount ?? 0;
            _bFilling = true;
            try
            {
                // the same properties again (a value changed) are filled in place: the grid may be in its change event
                if (_grid.Rows.Count != nCount || Enumerable.Range(0, nCount).Any(i => !Equals(_grid.Rows[i].Cells[0].Value, first.GetChild(i).Item.Name)))
                {
                    _grid.Rows.Clear();
                    for (int i = 0; i < nCount; i++)
                        _grid.Rows.Add(first.GetChild(i).Item.Name, null);
                }
                for (int i = 0; i < nCount; i++)
                    _grid.Rows[i].Cells[VALUE_COLUMN].Value = first.GetChild(i).Item.DataObject;
            }
            finally
            {
                _bFilling = false;
            }
        }

        /// <summary>The editor view in front, where it provides property nodes, is the one whose nodes are shown.</summary>
        public void CheckEditorViewInFront()
        {
            _provider = SystemInstances.Engine.Frame.EditorViewInFront as IPropertyViewModelProvider;
            UpdateModel();
        }

        /// <summary>Selects the rows of the nodes (the properties of the first root node).</summary>
        public void ChangeSelection(IPropertyViewNode[] nodes)
        {
            _grid.ClearSelection();
            foreach (IPropertyViewNode node in nodes)
            {
                int nRow = RowOf(node);
                if (nRow >= 0)
                    _grid.Rows[nRow].Selected = true;
            }
        }

        public IPropertyViewNode[] GetSelectedNodes()
        {
            return _grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct().Select(r => _roots[0].GetChild(r)).ToArray();
        }

        /// <summary>The selection in the text the node's value is being edited in (start and length combined); 0 when it is not edited.</summary>
        public long GetEditPositionOffset(IPropertyViewNode node, int nColumn)
        {
            var textBox = _grid.EditingControl as TextBox;
            if (textBox == null || _grid.CurrentCell == null || _grid.CurrentCell.RowIndex != RowOf(node) || _grid.CurrentCell.ColumnIndex != nColumn)
                return 0;
            return ControlPositionHelper.CombinePosition(textBox.SelectionStart, textBox.SelectionLength);
        }

        /// <summary>Without a node the edit going on ends (its value kept or dropped); with one the node's value is edited with the selection given.</summary>
        public void SetEditPositionOffset(IPropertyViewNode node, int nColumn, long lPositionOffset, bool bCancelEdit)
        {
            if (node == null)
            {
                if (bCancelEdit)
                    _grid.CancelEdit();
                else
                    _grid.EndEdit();
                return;
            }
            int nRow = RowOf(node);
            if (nRow < 0)
                return;
            _grid.CurrentCell = _grid.Rows[nRow].Cells[nColumn];
            _grid.BeginEdit(false);
            if (_grid.EditingControl is TextBox textBox)
            {
                int nStart, nLength;
                ControlPositionHelper.SplitPosition(lPositionOffset, out nStart, out nLength);
                textBox.Select(nStart, nLength);
            }
        }

        private int RowOf(IPropertyViewNode node)
        {
            IPropertyViewNode first = _roots.FirstOrDefault();
            for (int i = 0; i < (first?.ChildCount ?? 0); i++)
            {
                if (first.GetChild(i) == node)
                    return i;
            }
            return -1;
        }

        private void OnActiveViewChanged(object sender, EventArgs e)
        {
            if (SystemInstances.Engine.Frame.EditorViewInFront != _provider)
                CheckEditorViewInFront();
        }

        /// <summary>The value typed in a row changes that property of each root node (the same property by its place).</summary>
        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_bFilling || e.RowIndex < 0 || e.ColumnIndex != VALUE_COLUMN)
                return;
            object value = _grid.Rows[e.RowIndex].Cells[VALUE_COLUMN].Value;
            var nodes = new List<IPropertyViewNode>();
            var values = new ArrayList();
            foreach (IPropertyViewNode root in _roots)
            {
                nodes.Add(root.GetChild(e.RowIndex));
                values.Add(value);
            }
            ChangedViewProperties?.Invoke(this, new PropertyViewModelEventArgs(nodes.ToArray(), values));
        }

        /// <summary>The editor the row's item names, where it is one that begins and accepts edits; else null.</summary>
        private IPropertyViewEditor3 EditorOf(int nRow, out IPropertyViewNodeDescription description)
        {
            IPropertyViewItem item = nRow >= 0 && nRow < (_roots.FirstOrDefault()?.ChildCount ?? 0) ? _roots[0].GetChild(nRow).Item : null;
            description = item == null ? null : new NodeDescription(item.DataObject, _grid.GetCellDisplayRectangle(VALUE_COLUMN, nRow, false), _grid.Font, _grid.ForeColor, _grid.BackColor);
            return item?.EditorFactory?.CreatePropertyViewEditor(item.EditorGuid) as IPropertyViewEditor3;
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            IPropertyViewNodeDescription description = null;
            IPropertyViewEditor3 editor = e.ColumnIndex == VALUE_COLUMN ? EditorOf(e.RowIndex, out description) : null;
            if (editor != null && editor.OneClickEdit(description, VALUE_COLUMN))
                _grid.BeginEdit(false);
        }

        /// <summary>The row's editor, where it has one, takes the edit instead of the cell's text box.</summary>
        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            IPropertyViewNodeDescription description = null;
            IPropertyViewEditor3 editor = e.ColumnIndex == VALUE_COLUMN ? EditorOf(e.RowIndex, out description) : null;
            if (editor == null)
                return;
            e.Cancel = true;
            bool bEditComplete = false;
            Control control = editor.BeginEdit(description, VALUE_COLUMN, '\0', ref bEditComplete);
            if (control == null || !bEditComplete)
                return;
            object value = editor.AcceptEdit(description, control);
            ChangedViewProperties?.Invoke(this, new PropertyViewModelEventArgs(_roots.Select(r => r.GetChild(e.RowIndex)).ToArray(), new ArrayList(_roots.Select(r => value).ToList())));
        }

        private sealed class NodeDescription : IPropertyViewNodeDescription
        {
            internal NodeDescription(object value, System.Drawing.Rectangle bounds, System.Drawing.Font font, System.Drawing.Color foreColor, System.Drawing.Color backColor)
            {
                Value = value;
                Bounds = bounds;
                Font = font;
                ForeColor = foreColor;
                BackColor = backColor;
            }

            public object Value { get; }

            public System.Drawing.Rectangle Bounds { get; }

            public System.Drawing.Font Font { get; }

            public System.Drawing.Color ForeColor { get; }

            public System.Drawing.Color BackColor { get; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && SystemInstances.Engine.Frame is IFrame8 frame)
                frame.ActiveViewChanged -= OnActiveViewChanged;
            base.Dispose(disposing);
        }
    }
}
