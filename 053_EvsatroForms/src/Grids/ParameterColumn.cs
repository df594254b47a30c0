namespace Evsatro.Forms.Grids
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.Modbus;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;

    /// <summary>
    /// Defines how a column will be created to show in a MappingGrid object.
    /// </summary>
    public class ParameterColumn
    {
        /// <summary>
        /// Indicates that no parameter must be used, this way the GetMappingCellValue will ignore the calling.
        /// </summary>
        public const int NotUseParamId = -1;

        /// <summary>
        /// The column passes its own parameter id to the delegate, so one delegate can serve many
        /// columns. The id may be NotUseParamId.
        /// </summary>
        public delegate string GetColumnName(long parameterId, IConnector connector);

        /// <summary>
        /// Whatever this returns becomes the grid cell value. The index column's value must parse
        /// as an integer, because SetupMappingRow reads it with int.Parse.
        /// </summary>
        public delegate object GetColumnValue(long parameterId, IConnector connector);

        private long _parameterId;
        private GetColumnName _getColumnName;
        private GetColumnValue _getColumnValue;
        private DataGridViewColumn _columnView;
        private IMappingGridConfig _mappingGrid;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterColumn"/> class.
        /// </summary>
        /// <param name="parameterId">Parameter ID of this column.</param>
        public ParameterColumn(long parameterId)
            : this(parameterId, GetNormalColumnName, GetNormalColumnValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterColumn"/> class.
        /// </summary>
        /// <param name="parameterId">Parameter ID of this column.</param>
        /// <param name="getColumnValue">Function used to get the column value.</param>
        public ParameterColumn(long parameterId, GetColumnValue getColumnValue)
            : this(parameterId, GetNormalColumnName, getColumnValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterColumn"/> class.
        /// </summary>
        /// <param name="parameterId">Parameter ID of this column.</param>
        /// <param name="columnName">Fixed column name.</param>
        public ParameterColumn(long parameterId, string columnName)
            : this(parameterId, columnName, GetNormalColumnValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterColumn"/> class.
        /// </summary>
        /// <param name="parameterId">Parameter ID of this column.</param>
        /// <param name="columnName">Fixed column name.</param>
        /// <param name="getColumnValue">Function used to get the column value.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1130:UseLambdaSyntax", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        public ParameterColumn(long parameterId, string columnName, GetColumnValue getColumnValue)
            : this(parameterId, delegate(long id, IConnector connector) { return columnName; }, getColumnValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterColumn"/> class.
        /// </summary>
        /// <param name="parameterId">Parameter ID of this column.</param>
        /// <param name="getColumnName">Function used to get the column name.</param>
        /// <param name="getColumnValue">Function used to get the column value.</param>
        public ParameterColumn(long parameterId, GetColumnName getColumnName, GetColumnValue getColumnValue)
        {
            if (getColumnName == null)
            {
                throw new ArgumentNullException("getColumnName");
            }

            if (getColumnValue == null)
            {
                throw new ArgumentNullException("getColumnValue");
            }

            // NotUseParamId (-1) is the only negative id allowed.
            if (parameterId < NotUseParamId)
            {
                throw new ArgumentException("Invalid value of parameterId", "parameterId");
            }

            // A column with no parameter cannot use the default getters, because they would look
            // up parameter -1. Comparing delegates compares target and method, so passing the
            // static methods explicitly is caught as well.
            if (parameterId == NotUseParamId)
            {
                // The fixed-name constructors wrap the name in their own anonymous delegate, so
                // for them only the value getter can trip this check.
                if (getColumnName == new GetColumnName(GetNormalColumnName) || getColumnValue == new GetColumnValue(GetNormalColumnValue))
                {
                    throw new ArgumentException("Can not use NotUseParamId value with GetNormalColumnName or GetNormalColumnValue methods.", "parameterId");
                }
            }

            _parameterId = parameterId;
            _getColumnName = getColumnName;
            _getColumnValue = getColumnValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterColumn"/> class.
        /// It will create a column with the NotUseParamId.
        /// </summary>
        /// <param name="columnName">Fixed column name.</param>
        /// <param name="getColumnValue">Function used to get the column value.</param>
        public ParameterColumn(string columnName, GetColumnValue getColumnValue)
            : this(NotUseParamId, columnName, getColumnValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterColumn"/> class to special use into the automatically mapping row.
        /// Don't use this constructor to modified columns value.
        /// </summary>
        /// <param name="mappingGrid">Needed to pass the correct value to the index column.</param>
        public ParameterColumn(IMappingGridConfig mappingGrid)
            : this(0, string.Empty)
        {
            // Chaining with id 0 and an empty name passes validation with GetNormalColumnValue.
            // The value getter is then replaced, so this column never reads parameter 0.
            _mappingGrid = mappingGrid;
            // The index cell for a new row comes from the grid's first empty row, not from a
            // connector parameter.
            _getColumnValue = this.GetNextAvailableIndex;
        }

        /// <summary>
        /// Gets the column ID.
        /// </summary>
        public long ParameterId
        {
            get
            {
                return _parameterId;
            }
        }

        /// <summary>
        /// Gets or sets the column view associated to this column.
        /// </summary>
        public DataGridViewColumn ColumnView
        {
            get
            {
                return _columnView;
            }

            set
            {
                _columnView = value;
            }
        }

        /// <summary>
        /// Gets the column name value from Parameter ID of a connector using a parameterId, the connector
        /// and the VisibleName property of a IDataElement.
        /// </summary>
        /// <param name="parameterId">The parameter ID to get the column name.</param>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        /// <returns>The column name.</returns>
        public static string GetNormalColumnName(long parameterId, IConnector connector)
        {
            // A missing parameter gives an empty header instead of an exception.
            var parameter = ParameterHelper.GetConnectorParameter(parameterId, connector);

            if (parameter == null)
            {
                return string.Empty;
            }

            return parameter.VisibleName;
        }

        /// <summary>
        /// Gets the column value using the parameter ID of a connector
        /// passing by parameterId, connector and the Value property of a IDataElement.
        /// </summary>
        /// <param name="parameterId">The parameter ID to get the column value.</param>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        /// <returns>The column value.</returns>
        public static object GetNormalColumnValue(long parameterId, IConnector connector)
        {
            // A missing parameter yields an empty string, so the cell may hold a string even when
            // the parameter's value does not.
            var parameter = ParameterHelper.GetConnectorParameter(parameterId, connector);

            if (parameter == null)
            {
                return string.Empty;
            }

            return parameter.Value;
        }

        /// <summary>
        /// Gets the column value using the parameter ID of a connector passing by parameterId, connector and the Value property of a IDataElement.
        /// </summary>
        /// <param name="parameterId">The parameter ID to get the column value.</param>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        /// <returns>The column value.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static object GetColumnValueOrEmpty(long parameterId, IConnector connector)
        {
            // Assumes the connector has parameter 2 and that its value parses as an integer
            // ModbusFunction. A missing parameter or non-numeric text throws.
            ModbusFunctionType functionType = ModbusHelper.GetModbusFunctionType((ModbusFunction)int.Parse(ParameterHelper.GetConnectorParameter(2, connector).Value, NumberStyles.Number, CultureInfo.InvariantCulture));

            // Some parameters do not apply to some function types. They show blank instead of
            // their stored value: 6 and 7 for read/write objects, 3 and 4 for write objects.
            if (functionType == ModbusFunctionType.ReadWrite)
            {
                if (parameterId == 6 || parameterId == 7)
                {
                    return string.Empty;
                }
            }
            else if (functionType == ModbusFunctionType.Write)
            {
                if (parameterId == 3 || parameterId == 4)
                {
                    return string.Empty;
                }
            }

            // Unlike GetNormalColumnValue, there is no null check here, so a missing parameter
            // throws.
            IParameter6 parameter = ParameterHelper.GetConnectorParameter(parameterId, connector);

            return parameter.Value;
        }

        /// <summary>
        /// Gets the device name from a connector.
        /// </summary>
        /// <param name="parameterId">The parameter ID of this column. Use <see cref="NotUseParamId"/> for columns using this method.</param>
        /// <param name="connector">The connector from where to get the information.</param>
        /// <returns>The device name from the device object of the <paramref name="connector"/>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameterId parameter is necessary convert this to a GetValue delegate.")]
        public static object GetDeviceNameColumnValue(long parameterId, IConnector connector)
        {
            // parameterId is ignored; it exists only to match the GetColumnValue signature.
            return connector.GetDeviceObject().DeviceInfo.Name;
        }

        /// <summary>
        /// Gets the instance name from a connector.
        /// </summary>
        /// <param name="parameterId">The parameter ID of this column. Use <see cref="NotUseParamId"/> for columns using this method.</param>
        /// <param name="connector">The connector from where to get the information.</param>
        /// <returns>The instance name from the device object of the <paramref name="connector"/>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameterId parameter is necessary convert this to a GetValue delegate.")]
        public static object GetInstanceNameColumnValue(long parameterId, IConnector connector)
        {
            // The instance name comes from the object's MetaObject, not DeviceInfo, so it can
            // differ from the device name column.
            return ((IObject)connector.GetDeviceObject()).MetaObject.Name;
        }

        /// <summary>
        /// Gets the value of a parameter passing through parameterId, connector and converts to a IP address.
        /// </summary>
        /// <param name="parameterId">The parameter ID to get the column value.</param>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        /// <returns>The IP address of the parameter.</returns>
        public static object GetIPColumnValue(long parameterId, IConnector connector)
        {
            // Assumes the parameter exists; a missing one throws.
            return ParameterHelper.ToIPAddress(ParameterHelper.GetConnectorParameter(parameterId, connector).Value);
        }

        /// <summary>
        /// Gets the value of a parameter passing through parameterId, connector and converts to a IEC address.
        /// </summary>
        /// <param name="parameterId">The parameter ID to get the column value.</param>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        /// <returns>The IEC address of the parameter.</returns>
        public static string GetIecVarColumnValue(long parameterId, IConnector connector)
        {
            return ModbusHelper.IecToString(ParameterHelper.GetConnectorParameter(parameterId, connector));
        }

        /// <summary>
        /// Gets the value of a parameter plus its data type to make a IEC address mapping for I/O dynamic setup.
        /// </summary>
        /// <param name="parameterId">The parameter ID to get the column value.</param>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        /// <returns>The IEC address of the parameter for mapping proposes.</returns>
        public static string GetIecVarMappingColumnValue(long parameterId, IConnector connector)
        {
            IParameter parameter = ParameterHelper.GetConnectorParameter(parameterId, connector);
            string format = string.Empty;
            char typeCode = ' ';
            // Assumes the parameter also implements IParameter8; otherwise the cast throws
            // InvalidCastException.
            ModbusDataType type = ModbusHelper.GetDataType((IParameter8)parameter);

            // Types not listed keep a blank type code and an empty format. For example, "12" as a
            // coil gives "%QX12.0", and "7" as a holding register gives "%QW7".
            switch (type)
            {
                case ModbusDataType.Coil:
                case ModbusDataType.InputStatus:
                    typeCode = 'X';
                    format = "F1";
                    break;
                case ModbusDataType.InputRegister:
                case ModbusDataType.HoldingRegister:
                    typeCode = 'W';
                    format = "F0";
                    break;
            }

            // The stored value must be an invariant-culture number or decimal.Parse throws
            // FormatException. F0 drops the fraction by rounding.
            string start = decimal.Parse(parameter.Value, CultureInfo.InvariantCulture).ToString(format, CultureInfo.InvariantCulture);

            return string.Format(CultureInfo.InvariantCulture, "%Q{0}{1}", typeCode, start);
        }

        /// <summary>
        /// Gets the value of a parameter passing through parameterId, connector and converts to a IEC address.
        /// </summary>
        /// <param name="parameterId">The parameter ID to get the column value.</param>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        /// <returns>The IEC address of the parameter or string.Empty.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static string GetIecVarColumnValueOrEmpty(long parameterId, IConnector connector)
        {
            // Same function-type rule as GetColumnValueOrEmpty: parameter 8 is blank for
            // read/write objects, and parameter 5 is blank for write objects.
            ModbusFunctionType functionType = ModbusHelper.GetModbusFunctionType((ModbusFunction)int.Parse(ParameterHelper.GetConnectorParameter(2, connector).Value, NumberStyles.Number, CultureInfo.InvariantCulture));

            if (functionType == ModbusFunctionType.ReadWrite)
            {
                if (parameterId == 8)
                {
                    return string.Empty;
                }
            }
            else if (functionType == ModbusFunctionType.Write)
            {
                if (parameterId == 5)
                {
                    return string.Empty;
                }
            }

            return ModbusHelper.IecToString(ParameterHelper.GetConnectorParameter(parameterId, connector));
        }

        /// <summary>
        /// Gets the name of this column.
        /// </summary>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        /// <returns>The name of the column.</returns>
        public string GetName(IConnector connector)
        {
            return _getColumnName(_parameterId, connector);
        }

        /// <summary>
        /// Gets the value of a parameter.
        /// </summary>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        /// <returns>The value of a parameter from the <see cref="IConnector"/>.</returns>
        public object GetValue(IConnector connector)
        {
            return _getColumnValue(_parameterId, connector);
        }

        /// <summary>
        /// Refreshes the header text of the associated column view.
        /// </summary>
        /// <param name="connector">The connector from where to get the parameter ID.</param>
        public void LoadHeaderName(IConnector connector)
        {
            // ColumnView must be assigned first; MappingGrid.LoadHeaderNames does this before
            // calling here.
            _columnView.HeaderText = GetName(connector);
        }

        /// <summary>
        /// Gets the next available index of the mapping grid linked to this column.
        /// </summary>
        /// <param name="parameterId">The parameter ID from which to retrive the column value. <see cref="NotUseParamId"/> is valid for columns using this method.</param>
        /// <param name="connector">The connector from where the value is retrived.</param>
        /// <returns>The index where there are no mapping.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameterId parameter is necessary convert this to a GetValue delegate.")]
        private object GetNextAvailableIndex(long parameterId, IConnector connector)
        {
            // Without a linked grid, every new mapping is given index "0".
            if (_mappingGrid == null)
            {
                return "0";
            }

            // This is the first row whose second cell is empty, or the row count when every row is filled.
            return _mappingGrid.NumFilledRows.ToString(CultureInfo.InvariantCulture);
        }
    }
}
