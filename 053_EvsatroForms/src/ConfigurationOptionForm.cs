/*
 * Shows every option in a two-column grid, one row per option in the order GetOptions returns
 * them. On OK it copies each row's value back into its option.
 */
using System;
using System.Windows.Forms;
using Evsatro.Utilities;

namespace Evsatro.Forms
{
    /// <summary>
    /// Lists the configuration options (<see cref="ConfigurationOptions.GetOptions"/>) with their
    /// values; OK writes the changed values back.
    /// </summary>
    public class ConfigurationOptionForm : DialogBaseForm
    {
        private readonly DataGridView grid = new DataGridView();
        /// <summary>
        /// Rows are added in this array's order and users cannot add or delete rows, so Save can
        /// match row i to options[i].
        /// </summary>
        private readonly ConfigurationOptions.BaseOption[] options = ConfigurationOptions.GetOptions();

        public ConfigurationOptionForm()
        {
            Text = lblTitle.Text = "Configuration options";
            grid.SetBounds(8, 70, ClientSize.Width - 16, ClientSize.Height - 124);
            grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = grid.RowHeadersVisible = false;
            grid.Columns.Add("Description", "Description");
            grid.Columns[0].ReadOnly = true;
            grid.Columns[0].Width = grid.Width - 120;
            grid.Columns.Add("Value", "Value");
            foreach (ConfigurationOptions.BaseOption option in options)
            {
                int row = grid.Rows.Add(option.Description, null);
                if (option is ConfigurationOptions.BoolOption boolOption)
                {
                    // Replaces the row's text cell with a check box cell so a bool option is
                    // edited as a tick.
                    grid.Rows[row].Cells[1] = new DataGridViewCheckBoxCell { Value = boolOption.Value };
                }
                else if (option is ConfigurationOptions.IntegerOption integerOption)
                {
                    // The value is kept as a string so Save can parse it. Options of any other
                    // kind keep an empty cell, and Save skips them.
                    grid.Rows[row].Cells[1].Value = integerOption.Value.ToString();
                }
            }
            Controls.Add(grid);
            btnOk.Click += (sender, e) => Save();
        }

        private void Save()
        {
            // Commits an edit still in progress so the value just typed is the one read.
            grid.EndEdit();
            for (int i = 0; i < options.Length; i++)
            {
                object value = grid.Rows[i].Cells[1].Value;
                if (options[i] is ConfigurationOptions.BoolOption boolOption)
                {
                    boolOption.Value = Convert.ToBoolean(value);
                }
                else if (options[i] is ConfigurationOptions.IntegerOption integerOption && int.TryParse(value as string, out int number))
                {
                    // Text that is not a number leaves the option unchanged. A number is clamped
                    // to the bounds: with bounds 1 to 10, an entry of 25 stores 10.
                    integerOption.Value = Math.Max(integerOption.MinValue, Math.Min(integerOption.MaxValue, number));
                }
            }
        }
    }
}
