namespace Evsatro.Forms.Grids
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Forms;
    using _3S.ElreVia.DeviceObject;

    /// <summary>
    /// Represents the mapping grid used in the Modbus Protocol settings.
    /// This control is layout in a specific way.
    /// </summary>
    public class MappingGrid : UserControl, IMappingGridConfig
    {
        /// <summary>
        /// -1 means both "no free row" and "no row selected".
        /// </summary>
        private const int NoHaveFreeIndex = -1;

        /// <summary>
        /// The first column passed to AddColumn; its view position locates the mapping index in
        /// SetupMappingRow.
        /// </summary>
        private ParameterColumn _indexColumn;
        private List<ParameterColumn> _columns;
        private int _projectHandle;
        private Guid _objectId;
        private bool _alwaysAllowAdd;
        private int _alwaysAllowAddMaximum;

        private IContainer components = null;
        private TableLayoutPanel mainLayout;
        private ImprovedDataGridView grid;
        private FlowLayoutPanel buttonsLayout;
        private Button editButton;
        private Button removeButton;
        private Button addButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingGrid"/> class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1130:UseLambdaSyntax", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        public MappingGrid()
        {
            this.InitializeComponent();
            this.addButton.Click += delegate { OnAddButtonClick(); };
            this.removeButton.Click += delegate { OnRemoveButtonClick(); };
            this.editButton.Click += delegate { OnEditButtonClick(); };
            _columns = new List<ParameterColumn>();
        }

        /// <summary>
        /// The event used to know if the Add button was clicked.
        /// </summary>
        public event EventHandler<MappingGridEventArgs> AddButtonClick;

        /// <summary>
        /// The event used to know if the Remove button was clicked.
        /// </summary>
        public event EventHandler<MappingGridEventArgs> RemoveButtonClick;

        /// <summary>
        /// The event used to know if the Edit button was clicked.
        /// </summary>
        public event EventHandler<MappingGridEventArgs> EditButtonClick;

        /// <summary>
        /// The event used to know if anyone of the command button were clicked.
        /// </summary>
        public event EventHandler<MappingGridEventArgs> CommandButtonsClick;

        /// <summary>
        /// The event used to know if the row was changed.
        /// </summary>
        public event EventHandler<MappingGridEventArgs> SelectedIndexChanged;

        /// <summary>
        /// The event used to decide if the buttons must be enabled.
        /// </summary>
        public event CancelEventHandler QueryButtonsEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether allow the add button when there are no free mapping index.
        /// </summary>
        public bool AlwaysAllowAdd
        {
            get
            {
                return _alwaysAllowAdd;
            }

            set
            {
                _alwaysAllowAdd = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of free mappings.
        /// </summary>
        public int AlwaysAllowAddMaximum
        {
            get
            {
                return _alwaysAllowAddMaximum;
            }

            set
            {
                _alwaysAllowAddMaximum = value;
            }
        }

        /// <summary>
        /// Gets the index of the selected row.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (grid.SelectedRows.Count <= 0)
                {
                    return NoHaveFreeIndex;
                }

                return grid.SelectedRows[0].Index;
            }
        }

        /// <summary>
        /// Gets the number of already filled rows.
        /// </summary>
        public int NumFilledRows
        {
            get
            {
                // Only the rows before the first gap are scanned. A row counts as filled when cell
                // 1 holds a non-empty string, and non-string values count as empty. With no rows,
                // this returns -1.
                for (int i = 0; i < grid.Rows.Count; i++)
                {
                    var cells = grid.Rows[i].Cells;

                    if (string.IsNullOrEmpty(cells[1].Value as string))
                    {
                        return i;
                    }
                }

                return grid.Rows.Count > 0 ? grid.Rows.Count : NoHaveFreeIndex;
            }
        }

        /// <summary>
        /// Gets or sets the project handle.
        /// </summary>
        public int ProjectHandle
        {
            get
            {
                return _projectHandle;
            }

            set
            {
                _projectHandle = value;
            }
        }

        /// <summary>
        /// Copied into MappingGridEventArgs only by OnCommandButtonsClick.
        /// </summary>
        public Guid ParentObjectId
        {
            get
            {
                return _objectId;
            }

            set
            {
                _objectId = value;
            }
        }

        /// <summary>
        /// Adds a new column in the mapping grid. The first column added must be the mapping index.
        /// </summary>
        /// <param name="column">The column to add to the mapping grid.</param>
        public void AddColumn(ParameterColumn column)
        {
            // Order matters: the first column added becomes the index column.
            _columns.Add(column);

            if (_columns.Count == 1)
            {
                _indexColumn = _columns[0];
            }
        }

        /// <summary>
        /// Clears the existing columns and copy new ones from another <see cref="MappingGrid"/>.
        /// </summary>
        /// <param name="grid">The grid from where to copy the columns.</param>
        public void CopyColumnsFrom(MappingGrid grid)
        {
            // Only the definitions are replaced; columns already added to this grid's view stay.
            _columns.Clear();

            // The same ParameterColumn instances are shared, not copied. Each LoadHeaderNames call
            // rebinds their ColumnView to the grid that ran it last.
            foreach (ParameterColumn column in grid._columns)
            {
                AddColumn(column);
            }
        }

        /// <summary>
        /// Refreshes the column headers information.
        /// </summary>
        /// <param name="connector">The connector from where to get the parameter</param>
        public void LoadHeaderNames(IConnector connector)
        {
            bool mappingIndexColumn = true;

            // Each call creates and appends new view columns, so calling it twice duplicates the
            // columns.
            foreach (ParameterColumn column in _columns)
            {
                column.ColumnView = CreateColumn();
                grid.Columns.Add(column.ColumnView);
                column.LoadHeaderName(connector);

                if (mappingIndexColumn)
                {
                    // Fix the Mapping index column width for a smaller representation.
                    column.ColumnView.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    mappingIndexColumn = false;
                }
            }
        }

        /// <summary>
        /// Inits the specified mapping rows populating only the columns with id increment values.
        /// </summary>
        /// <param name="numMappings">Delimits the init to the number of rows or not.</param>
        public void InitRows(int numMappings)
        {
            // -1 clears every row and the loop then adds none. Otherwise, rows past numMappings
            // are kept as they are.
            if (numMappings == NoHaveFreeIndex)
            {
                grid.Rows.Clear();
            }

            for (int i = 0; i < numMappings; i++)
            {
                object[] values = new object[_columns.Count];

                for (int j = 0; j < values.Length; j++)
                {
                    // Cell 0 gets the row number as a string, for example "0", "1", "2" for three
                    // mappings. The edit and remove handlers parse this text back.
                    values[j] = j == 0 ? i.ToString(CultureInfo.InvariantCulture) : string.Empty;
                }

                // Initialize the row or use one existing.
                if (i < grid.Rows.Count)
                {
                    grid.Rows[i].SetValues(values);
                }
                else
                {
                    grid.Rows.Add(values);
                }
            }

            UpdateStateButtons();
        }

        /// <summary>
        /// Setups the mapping row with the specified connector, the mapping row gets the visibl nane of the parameter and value.
        /// </summary>
        /// <param name="connector">The connector from where to get the parameter.</param>
        public void SetupMappingRow(IConnector connector)
        {
            // Requires AddColumn and LoadHeaderNames to have run first.
            if (_indexColumn == null || _indexColumn.ColumnView == null)
            {
                throw new InvalidOperationException("Index column not cofigurated yet.");
            }

            List<object> mappingValue = new List<object>();

            foreach (ParameterColumn column in _columns)
            {
                mappingValue.Add(column.GetValue(connector));
            }

            // The row is the parsed index value, not a search. For example, "4" overwrites row 4,
            // which must already exist from InitRows or the indexer throws.
            int mappingIndex = int.Parse(mappingValue[_indexColumn.ColumnView.Index].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            SetupMappingRow(mappingIndex, mappingValue);
        }

        /// <summary>
        /// Any QueryButtonsEnabled handler that sets Cancel disables add and remove. Edit stays
        /// enabled whenever a row is selected.
        /// </summary>
        public void UpdateStateButtons()
        {
            bool cancel = false;

            if (QueryButtonsEnabled != null)
            {
                CancelEventArgs cancelEventArgs = new CancelEventArgs();
                QueryButtonsEnabled(this, cancelEventArgs);
                cancel = cancelEventArgs.Cancel;
            }

            // For example, with AlwaysAllowAdd on, a maximum of 10 and 10 filled rows, add is
            // disabled.
            addButton.Enabled = !cancel && ((AlwaysAllowAdd && grid.Rows.Count < AlwaysAllowAddMaximum) || GetNextFreeIndex() != NoHaveFreeIndex);

            if (grid.SelectedRows.Count > 0)
            {
                // Cell 1 must not be null here; InitRows fills it with an empty string.
                string iecVarName = grid.SelectedRows[0].Cells[1].Value.ToString();
                removeButton.Enabled = !cancel && !string.IsNullOrEmpty(iecVarName);
                editButton.Enabled = true;
            }
            else
            {
                removeButton.Enabled = false;
                editButton.Enabled = false;
            }
        }

        /// <summary>
        /// Called when user clicks add button, this evento is passed to the user.
        /// </summary>
        protected void OnAddButtonClick()
        {
            MappingCommand cmd = MappingCommand.Add;
            int index = GetNextFreeIndex();

            // With AlwaysAllowAdd on, the event still fires when no row is free, so handlers
            // receive index -1.
            if (!AlwaysAllowAdd && index == NoHaveFreeIndex)
            {
                return;
            }

            if (AddButtonClick != null)
            {
                AddButtonClick(this, new MappingGridEventArgs(cmd, index));
            }

            OnCommandButtonsClick(cmd, index);
        }

        /// <summary>
        /// Called when user clicks remove button, this evento is passed to the user.
        /// </summary>
        protected void OnRemoveButtonClick()
        {
            MappingCommand cmd = MappingCommand.Remove;

            // The index comes from cell 0's text, not the row position; if the text does not
            // parse, nothing is raised.
            if (grid.SelectedRows.Count > 0 && int.TryParse(grid.SelectedRows[0].Cells[0].Value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int index))
            {
                if (RemoveButtonClick != null)
                {
                    RemoveButtonClick(this, new MappingGridEventArgs(cmd, index));
                }

                OnCommandButtonsClick(cmd, index);
            }
        }

        /// <summary>
        /// Called when user clicks edit button, this evento is passed to the user.
        /// </summary>
        protected void OnEditButtonClick()
        {
            MappingCommand cmd = MappingCommand.Edit;

            if (grid.SelectedRows.Count > 0 && int.TryParse(grid.SelectedRows[0].Cells[0].Value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int index))
            {
                if (EditButtonClick != null)
                {
                    EditButtonClick(this, new MappingGridEventArgs(cmd, index));
                }

                OnCommandButtonsClick(cmd, index);
            }
        }

        /// <summary>
        /// Called when a control button is clicked.
        /// </summary>
        /// <param name="command">The mapping command performed by the user.</param>
        /// <param name="index">The row associated with this mapping command.</param>
        protected void OnCommandButtonsClick(MappingCommand command, int index)
        {
            if (CommandButtonsClick != null)
            {
                // Only this generic event carries ProjectHandle and ObjectId; the specific Add,
                // Remove and Edit events leave them at their defaults.
                MappingGridEventArgs mappingGridEventArgs = new MappingGridEventArgs(command, index)
                {
                    ProjectHandle = this._projectHandle,
                    ObjectId = this._objectId
                };

                CommandButtonsClick(this, mappingGridEventArgs);
            }

            // Buttons are refreshed after handlers run, so changes they make to the rows are
            // reflected.
            UpdateStateButtons();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the set of column standart of the mapping grid.
        /// </summary>
        /// <returns>Created column.</returns>
        private static DataGridViewColumn CreateColumn()
        {
            DataGridViewColumn tc = new DataGridViewTextBoxColumn
            {
                SortMode = DataGridViewColumnSortMode.NotSortable,
            };

            return tc;
        }

        /// <summary>
        /// Getting the next mapping index which is free.
        /// </summary>
        /// <returns>The next mapping index which is free.</returns>
        private int GetNextFreeIndex()
        {
            int nextIndex = NoHaveFreeIndex;

            for (int i = 0; i < grid.Rows.Count; i++)
            {
                // Unlike NumFilledRows, this calls ToString on cell 1, so a null cell throws.
                if (string.IsNullOrEmpty(grid.Rows[i].Cells[1].Value.ToString()))
                {
                    nextIndex = i;
                    break;
                }
            }

            return nextIndex;
        }

        /// <summary>
        /// Called when selection is changed.
        /// </summary>
        /// <param name="sender">The sender of this method.</param>
        /// <param name="e">The event args.</param>
        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            UpdateStateButtons();

            // Raised only for a single selected row; the index is the row position, not the
            // mapping index in cell 0.
            if (SelectedIndexChanged != null && grid.SelectedRows.Count == 1)
            {
                SelectedIndexChanged(this, new MappingGridEventArgs(MappingCommand.Selected, grid.SelectedRows[0].Index));
            }
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the column header, so header double-clicks are ignored.
            if (e.RowIndex > -1)
            {
                OnEditButtonClick();
            }
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.F2)
            {
                // Marking the key handled stops the grid's own Enter handling, which would move to
                // the next row.
                e.Handled = true;
                OnEditButtonClick();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                if (removeButton.Enabled)
                {
                    OnRemoveButtonClick();
                }
            }
        }

        private void SetupMappingRow(int rowIndex, List<object> values)
        {
            grid.Rows[rowIndex].SetValues(values.ToArray());
        }

        private void MappingGrid_Enter(object sender, EventArgs e)
        {
            grid.PerformLayout();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MappingGrid));
            this.mainLayout = new TableLayoutPanel();
            this.grid = new ImprovedDataGridView();
            this.buttonsLayout = new FlowLayoutPanel();
            this.editButton = new Button();
            this.removeButton = new Button();
            this.addButton = new Button();
            this.mainLayout.SuspendLayout();
            ((ISupportInitialize)this.grid).BeginInit();
            this.buttonsLayout.SuspendLayout();
            this.SuspendLayout();

            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.grid, 0, 0);
            this.mainLayout.Controls.Add(this.buttonsLayout, 0, 1);
            this.mainLayout.Name = "mainLayout";

            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToResizeRows = false;
            this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.grid, "grid");
            this.grid.EditMode = DataGridViewEditMode.EditOnEnter;
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.RowHeadersVisible = false;
            this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid.StandardTab = true;
            this.grid.CellDoubleClick += new DataGridViewCellEventHandler(this.Grid_CellDoubleClick);
            this.grid.SelectionChanged += new EventHandler(this.Grid_SelectionChanged);
            this.grid.KeyDown += new KeyEventHandler(this.Grid_KeyDown);

            // 
            // buttonsLayout
            // 
            resources.ApplyResources(this.buttonsLayout, "buttonsLayout");
            this.buttonsLayout.Controls.Add(this.editButton);
            this.buttonsLayout.Controls.Add(this.removeButton);
            this.buttonsLayout.Controls.Add(this.addButton);
            this.buttonsLayout.Name = "buttonsLayout";

            // 
            // editButton
            // 
            resources.ApplyResources(this.editButton, "editButton");
            this.editButton.Name = "editButton";
            this.editButton.UseVisualStyleBackColor = true;

            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.Name = "removeButton";
            this.removeButton.UseVisualStyleBackColor = true;

            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.UseVisualStyleBackColor = true;

            // 
            // MappingGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "MappingGrid";
            this.Enter += new EventHandler(this.MappingGrid_Enter);
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            ((ISupportInitialize)this.grid).EndInit();
            this.buttonsLayout.ResumeLayout(false);
            this.buttonsLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
