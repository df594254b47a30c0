using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CodeBaseUI.Loader
{
    /// <summary>
    /// Lays out the parameters of a module's channels as a table: a header row with the name of
    /// each column, then one row per channel with its title and, in each column, a control tied to
    /// the channel's property of that column. A cell whose property the binding lacks stays empty.
    /// </summary>
    public class ChannelsTableBuilder
    {
        private readonly List<KeyValuePair<string, Type>> _columns = new List<KeyValuePair<string, Type>>();
        private readonly List<string> _rows = new List<string>();

        public void AddColumn(string header, Type controlType)
        {
            _columns.Add(new KeyValuePair<string, Type>(header, controlType));
        }

        public void AddRow(string title)
        {
            _rows.Add(title);
        }

        /// <summary>
        /// Fills the table; <paramref name="propertyName"/> names the property of a column and a
        /// row, and <paramref name="posBuild"/> (may be null) gets the controls made.
        /// </summary>
        public void Build(FormParameterLoader loader, TableLayoutPanel table, Func<int, int, string> propertyName, Action<IList<Control>> posBuild)
        {
            var controls = new List<Control>();
            table.SuspendLayout();
            table.Controls.Clear();
            table.ColumnCount = _columns.Count + 1;
            table.RowCount = _rows.Count + 1;
            for (int column = 0; column < _columns.Count; column++)
            {
                table.Controls.Add(new Label { Text = _columns[column].Key, AutoSize = true }, column + 1, 0);
            }

            for (int row = 0; row < _rows.Count; row++)
            {
                table.Controls.Add(new Label { Text = _rows[row], AutoSize = true }, 0, row + 1);
                for (int column = 0; column < _columns.Count; column++)
                {
                    string name = propertyName(column, row);
                    if (loader.DeviceBindingType?.GetProperty(name) == null)
                    {
                        continue;
                    }

                    // In the table first, so that a combo box finds the binding context of its form for its values.
                    var control = (Control)Activator.CreateInstance(_columns[column].Value);
                    table.Controls.Add(control, column + 1, row + 1);
                    loader.LoadControl(name, control);
                    controls.Add(control);
                }
            }

            table.ResumeLayout();
            posBuild?.Invoke(controls);
        }
    }
}
