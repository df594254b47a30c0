/*
 * Shows a read-only grid of prepared variable references, one row each with expression text, type,
 * current value and prepared value. On Load it builds a four-column table, adds a row per
 * reference, indexes each row by its expression text and subscribes to the reference's Changed
 * event, so PreparedVarRefs must be set before the control loads. Later changes rewrite only the
 * Value cell of the matching row; disposal clears the index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Online
{
    public partial class WriteOrForceVariablesControl : UserControl
    {
        /// <summary>
        /// Expression text to grid row; null until Load runs.
        /// </summary>
        Dictionary<string, DataRow> rowsByExpression;

        public WriteOrForceVariablesControl()
        {
            InitializeComponent();
            Disposed += OnFromDisposed;
        }

        public bool IsForce { get; set; }

        public IOnlineVarRef[] PreparedVarRefs { get; set; }

        static string ExpressionColumnName => Properties.Resources.WriteOrForceVariablesControl_ExpressionColumnName;

        static string TypeColumnName => Properties.Resources.WriteOrForceVariablesControl_TypeColumnName;

        static string ValueColumnName => Properties.Resources.WriteOrForceVariablesControl_ValueColumnName;

        static string ValuePreparedColumnName => Properties.Resources.WriteOrForceVariablesControl_PreparedValueColumnName;

        void OnFromDisposed(object sender, EventArgs e)
        {
            rowsByExpression?.Clear();
        }

        void OnWriteOrForceVariablesControlLoad(object sender, EventArgs e)
        {
            var dataTable = new DataTable();
            dataTable.Columns.Add(ExpressionColumnName);
            dataTable.Columns.Add(TypeColumnName);
            dataTable.Columns.Add(ValueColumnName);
            dataTable.Columns.Add(ValuePreparedColumnName);
            DataSet.Tables.Add(dataTable);
            // A null array yields an empty grid rather than an exception.
            IEnumerable<IOnlineVarRef> varRefs = PreparedVarRefs ?? Enumerable.Empty<IOnlineVarRef>();
            rowsByExpression = new Dictionary<string, DataRow>();
            foreach (var varRefIt in varRefs)
            {
                var expression = ((IExprement) varRefIt.Expression).ToString();
                var row = dataTable.Rows.Add(new object[]
                    {expression, varRefIt.Expression.Type.ToString(), varRefIt.Value.ToString(), varRefIt.PreparedValue.ToString() });
                // Indexer assignment lets a repeated expression overwrite its key, so both rows
                // show, but only the last one receives value updates.
                rowsByExpression[expression] = row;
                varRefIt.Changed += OnPreparedVarRefChanged;
            }
            var bindingSource = new BindingSource();
            bindingSource.DataSource = dataTable;
            // The grid generates its columns from the table's column names, so the auto-size
            // lookups below only work after the data source is set.
            PreparedVarDataGridView.DataSource = bindingSource;
            SetColumnAutoSize(ExpressionColumnName, DataGridViewAutoSizeColumnMode.Fill);
            SetColumnAutoSize(TypeColumnName, DataGridViewAutoSizeColumnMode.AllCells);
            SetColumnAutoSize(ValueColumnName, DataGridViewAutoSizeColumnMode.AllCells);
            SetColumnAutoSize(ValuePreparedColumnName, DataGridViewAutoSizeColumnMode.AllCells);

            void SetColumnAutoSize(string columnName, DataGridViewAutoSizeColumnMode mode) =>
                PreparedVarDataGridView.Columns[columnName].AutoSizeMode = mode;
        }

        void OnPreparedVarRefChanged(IOnlineVarRef varRef)
        {
            // Changed can fire before the handle exists or after disposal, when the grid must not
            // be touched.
            if (!IsHandleCreated || IsDisposed)
                return;

            var expression = ((IExprement) varRef.Expression).ToString();
            // Only the current value is refreshed; the prepared value stays as loaded, and an
            // expression not in the index is ignored.
            if(rowsByExpression.TryGetValue(expression, out var row)) 
                row[ValueColumnName] = varRef.Value.ToString();
        }
    }
}
