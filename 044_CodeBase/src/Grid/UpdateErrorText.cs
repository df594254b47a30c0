using System;
using CodeBase.DeviceBinding;

namespace CodeBase.Grid
{
    /// <summary>
    /// Puts the short message of each property verifier that rejects a row's binding on the
    /// row's cell, as a column error of the grid's data table, and clears the others.
    /// </summary>
    public sealed class UpdateErrorText
    {
        public static UpdateErrorText Instance { get; } = new UpdateErrorText();

        public void AddDeviceBinding(int rowIndex, IDeviceBinding deviceBinding, DeviceAdapter deviceAdapter, DeviceDataTable deviceDataTable, int projectHandle, Guid objectGuid)
        {
            if (rowIndex < 0 || rowIndex >= deviceDataTable.Rows.Count)
            {
                return;
            }

            foreach (DeviceDataColumn column in deviceDataTable.Columns)
            {
                IDeviceVerifier verifier = deviceAdapter.Verifier(deviceBinding, column.ColumnName);
                deviceDataTable.Rows[rowIndex].SetColumnError(column, verifier != null ? verifier.ShortMessage : string.Empty);
            }
        }
    }
}
