/*
 * Saves and restores a grid's column widths as an int array in column order. StatusChanged is
 * raised whenever a width changes, so the owner knows to store the widths again.
 */
using System;
using System.Linq;
using CodeBase.Grid;

namespace CodeBaseUI.ControlUserStatus
{
    /// <summary>The column widths the user gave a device data grid.</summary>
    public class DeviceDataGridUserStatusHandler : IControlUserStatusHandler
    {
        private readonly DeviceDataGrid _grid;

        public DeviceDataGridUserStatusHandler(DeviceDataGrid grid)
        {
            _grid = grid;
            _grid.ColumnWidthChanged += (sender, e) => StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler StatusChanged;

        public object Status
        {
            get { return _grid.Columns.Cast<System.Windows.Forms.DataGridViewColumn>().Select(column => column.Width).ToArray(); }

            set
            {
                var widths = (int[])value;
                // Stops at the shorter of the two: five stored widths on a three-column grid set
                // only the first three. A value that is not an int[] throws on the cast.
                for (int index = 0; index < widths.Length && index < _grid.Columns.Count; index++)
                {
                    _grid.Columns[index].Width = widths[index];
                }
            }
        }
    }
}
