using System;
using System.Data;
using CodeBase.DeviceBinding;

namespace CodeBase.Grid
{
    /// <summary>
    /// The rows of a <see cref="DeviceDataGrid"/>: one column per property of the binding type
    /// that is shown, one row per binding.
    /// </summary>
    public class DeviceDataTable : DataTable
    {
        /// <summary>
        /// Gets or sets the adapter the rows were loaded through.
        /// </summary>
        public DeviceAdapter DeviceAdapter { get; set; }
    }

    /// <summary>
    /// A column of a <see cref="DeviceDataTable"/>, named after its binding property.
    /// </summary>
    public class DeviceDataColumn : DataColumn
    {
        /// <summary>
        /// Gets or sets the type of the binding property (the column's data type is text, unless
        /// the property is an enumeration).
        /// </summary>
        public Type PropertyType { get; set; }

        public string HeaderText { get; set; }

        /// <summary>
        /// Gets or sets the id of the parameter the property is bound to, if it is.
        /// </summary>
        public long? ParameterId { get; set; }

        /// <summary>
        /// Gets or sets the column offset of the property's position, or -1.
        /// </summary>
        public int PositionId { get; set; }

        /// <summary>
        /// Gets or sets the number of lines a list value may hold.
        /// </summary>
        public int MaximumElements { get; set; }
    }
}
