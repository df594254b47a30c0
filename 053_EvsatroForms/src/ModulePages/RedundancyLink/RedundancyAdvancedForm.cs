using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Forms.ModulePages.RedundancyLink
{
    /// <summary>
    /// The advanced settings of a redundancy link: the parameters of its connector with their values;
    /// Save writes the values changed in the dialog back into the connector.
    /// </summary>
    public class RedundancyAdvancedForm : DialogBaseForm
    {
        private readonly DataGridView grid = new DataGridView();

        public RedundancyAdvancedForm()
        {
            Text = lblTitle.Text = "Redundancy advanced settings";
            grid.SetBounds(8, 70, ClientSize.Width - 16, ClientSize.Height - 124);
            grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = grid.RowHeadersVisible = false;
            grid.Columns.Add("Parameter", "Parameter");
            grid.Columns[0].ReadOnly = true;
            grid.Columns[0].Width = grid.Width - 120;
            grid.Columns.Add("Value", "Value");
            Controls.Add(grid);
        }

        /// <summary>Shows the connector's parameters, one row each (the row keeps its parameter's id).</summary>
        public void Reload(IConnector connector)
        {
            grid.Rows.Clear();
            foreach (IParameter parameter in connector.HostParameterSet.Cast<IParameter>())
            {
                int row = grid.Rows.Add(parameter.VisibleName, parameter.Value);
                grid.Rows[row].Tag = parameter.Id;
            }
        }

        /// <summary>Whether the dialog can be confirmed (not while logged in, where it only shows the values).</summary>
        public void EnableOKButton(bool enable)
        {
            btnOk.Enabled = enable;
        }

        /// <summary>Writes the values of the rows into the connector's parameters of the same ids.</summary>
        public void Save(IConnector connector)
        {
            grid.EndEdit();
            foreach (DataGridViewRow row in grid.Rows)
            {
                IParameter parameter = connector.HostParameterSet.GetParameter((long)row.Tag);
                string value = row.Cells[1].Value as string ?? string.Empty;
                if (parameter != null && parameter.Value != value)
                {
                    parameter.Value = value;
                }
            }
        }
    }
}
