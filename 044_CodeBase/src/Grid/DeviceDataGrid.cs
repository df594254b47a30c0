namespace CodeBase.Grid
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeBase.DeviceBinding;
    using CodeBase.Extensions;
    using CodeBase.Guids;
    using CodeBase.Helper;
    using CodeBase.Mappings;
    using CodeBase.Mappings.Verifiers;
    using CodeBase.ThreeS.Utilities;
    using _3S.ElreVia.Utility;

    /// <summary>
    /// A DataGridView control customized for device data.
    /// </summary>
    public class DeviceDataGrid : DataGridView
    {
        /// <summary>
        /// The default height of each grid row.
        /// </summary>
        private static int _cellHeight = 22;

        /// <summary>
        /// A handle to the owning project.
        /// </summary>
        private int _projectHandle;

        /// <summary>
        /// The identifier for the object being shown.
        /// </summary>
        private Guid _objectGuid;

        /// <summary>
        /// A flag indicating whether a project is in online mode or not.
        /// </summary>
        private bool _isOnline;

        /// <summary>
        /// A value indicating whether the grid should be read-only. The difference between this flag and the AllowUserToAddRows
        /// and AllowUserToDeleteRows flags is that this one turns off everything, the others only toggles the least significant
        /// new or delete row.
        /// </summary>
        private bool _isReadonly;

        /// <summary>
        /// A flag indicating whether to allow user to add rows or not.
        /// </summary>
        private bool _allowUserToAddRows;

        /// <summary>
        /// A flag indicating whether to allow user to delete rows or not.
        /// </summary>
        private bool _allowUserToDeleteRows;

        /// <summary>
        /// A cached identification object.
        /// </summary>
        private IDeviceIdentification _deviceIdentification;

        /// <summary>
        /// A reference to the device adapter providing the binding functionality for the grid.
        /// </summary>
        private DeviceAdapter _deviceAdapter;

        /// <summary>
        /// A reference to the table containing all the data.
        /// </summary>
        private DeviceDataTable _deviceDataTable;

        /// <summary>
        /// A reference to the selected device binding instance for which this grid is to be populated.
        /// </summary>
        private IDeviceBinding _deviceBinding;

        /// <summary>
        /// Whether or not the user is currently editing a cell.
        /// </summary>
        private bool _editing;

        /// <summary>
        /// Parent tab page of the grid.
        /// </summary>
        private TabPage _tabPage;

        /// <summary>
        /// indicates whether the position source control needs to getting selected.
        /// </summary>
        private bool _needSelectControl;

        /// <summary>
        /// The position in the text file.
        /// </summary>
        private long _position;

        /// <summary>
        /// The length of the text in the text file.
        /// </summary>
        private int _length;

        /// <summary>
        /// Information about the changes in the row's index for a <see cref="DeviceDataGrid"/> view.
        /// </summary>
        private RowIndexChanged _rowIndexChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDataGrid"/> class.
        /// </summary>
        public DeviceDataGrid()
        {
            this.KeyUp += new KeyEventHandler(this.OnKeyUp);
            this.DataSourceChanged += new EventHandler(this.OnDataSourceChanged);
            this.DataError += new DataGridViewDataErrorEventHandler(this.OnDataError);
            this.RowValidating += new DataGridViewCellCancelEventHandler(this.OnRowValidating);
            this.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.OnCellBeginEdit);
            this.CellValidating += new DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            this.UserAddedRow += new DataGridViewRowEventHandler(this.OnUserAddedRow);
            this.CellErrorTextNeeded += new DataGridViewCellErrorTextNeededEventHandler(this.OnCellErrorTextNeeded);
            this.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.OnRowsRemoved);
            this.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.OnEditingControlShowing);
            this.Sorted += new EventHandler(this.OnGridSorted);
            this.BindingContextChanged += new EventHandler(this.OnBindingContextChanged);
            this._deviceBinding = null;
            this._rowIndexChanged = new RowIndexChanged();
            this.AllowUserToResizeColumns = true;
            this.AutoGenerateColumns = false;
            this.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            this.ScrollBars = ScrollBars.Both;

            // The language-model events are wired only when that system instance exists. Signature
            // changes mark every row, so error text about variables is recomputed.
            if (ComponentManager.Singleton != null && ComponentManager.Singleton.IsSystemInstanceAvailable<ILanguageModelManager>())
            {
                var languageModelMgr = SystemInstances.LanguageModelMgr as ILanguageModelManager21;
                languageModelMgr.SignatureInserted += this.MarkAllRows;
                languageModelMgr.SignatureChanged += this.MarkAllRows;
                languageModelMgr.SignatureDeleted += this.MarkAllRows;
            }
        }

        /// <summary>
        /// Gets the cell height of the current grid.
        /// </summary>
        public static int CellHeight
        {
            get { return _cellHeight; }
        }

        /// <summary>
        /// Gets the TabPage that owns this user control.
        /// </summary>
        private TabPage ParentTabPage
        {
            get
            {
                if (this._tabPage == null)
                {
                    this._tabPage = FindParentTabControl(this);
                }

                return this._tabPage;
            }
        }

        /// <summary>
        /// Gets the TabControl that owns the TabPage that owns this user control.
        /// </summary>
        private TabControl ParentTabControl
        {
            get { return this.ParentTabPage.Parent as TabControl; }
        }

        /// <summary>
        /// Try to parse the input value to the given type.
        /// </summary>
        /// <param name="type">A given type to be converted to.</param>
        /// <param name="value">An object to be converted.</param>
        /// <param name="result">An object which is converted.</param>
        /// <returns>True if the input value can be converted, otherwise false.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exceptions is appropriate here.")]
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "Generics are not appropriate since type is discovered dynamically.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "This seems to be a false positive on SA1126 when using the typeof keyword on a type which accepts a generic parameter.")]
        public static bool TryParse(Type type, object value, out object result)
        {
            result = null;
            // Empty text converts to the enum's first value through ToEnum; anything else must
            // match a localized description or a name. An unmatched name returns false.
            if (type.IsEnum)
            {
                try
                {
                    object enumObject = ToEnum(type, value.ToString());
                    result = Convert.ChangeType(enumObject, type, CultureInfo.InvariantCulture);
                }
                catch (ArgumentException)
                {
                    result = null;
                }
            }
            else if (type == typeof(bool))
            {
                // An empty string counts as false and still returns true, so an empty checkbox
                // value always parses.
                result = string.IsNullOrEmpty(value.ToString()) ? false : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            else if (value == DBNull.Value)
            {
                result = null;
            }
            else if (type == typeof(IEnumerable<string>))
            {
                string stringValue = value as string;
                result = Enumerable.Empty<string>();
                if (stringValue != null)
                {
                    // Parse IEnumerable<string> for multiple tags
                    if (stringValue.Contains(","))
                    {
                        result = Trim((stringValue.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)));
                    }
                    else
                    {
                        result = Trim((stringValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries)));
                    }
                }
            }
            else if (TypeDescriptor.GetConverter(type).IsValid(value))
            {
                result = TypeDescriptor.GetConverter(type).ConvertFrom(value);
            }

            return result != null;
        }

        /// <summary>
        /// Setup the DeviceDataGrid with the given arguments.
        /// </summary>
        /// <param name="deviceAdapter">A DeviceAdapter containing logic to support the grid.</param>
        /// <param name="projectHandle">A handle to the owning project.</param>
        /// <param name="objectGuid">An object identifier for the to be used by the given adapter.</param>
        /// <param name="isReadonly">A value indicating whether the control should be read-only or not.</param>
        /// <param name="allowUserToAddRows">A value indicating whether the user should be able to add rows to the grid.</param>
        /// <param name="allowUserToDeleteRows">A value indicating whether the user should be able to delete rows in the grid.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "The parameter name is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "The parameter name is correct.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possiible.")]
        public void Setup(DeviceAdapter deviceAdapter, int projectHandle, Guid objectGuid, bool isReadonly = false, bool allowUserToAddRows = true, bool allowUserToDeleteRows = true)
        {
            this._deviceAdapter = deviceAdapter;
            this._projectHandle = projectHandle;
            this._objectGuid = objectGuid;
            this._isReadonly = isReadonly;
            this._allowUserToAddRows = allowUserToAddRows;
            this._allowUserToDeleteRows = allowUserToDeleteRows;
        }

        /// <summary>
        /// Loads or reloads the user control content.
        /// </summary>
        public void Load()
        {
            // The device identification is cached here because GetDeviceTypes needs it when the
            // project holds no device rows yet.
            IDeviceObject deviceObject = DeviceBindHelper.GetDeviceObject(SystemInstances.ObjectMgr.GetObjectToRead(this._projectHandle, this._objectGuid));
            this._deviceIdentification = deviceObject.DeviceIdentification;

            // Bindings are kept when they are the object itself or children of it.
            IEnumerable<IDeviceBinding> deviceBindings = this._deviceAdapter.LoadDevices(this._projectHandle, true, false)
                                                            .ToList()
                                                            .Where(device => device.MetaObject.ParentObjectGuid == this._objectGuid || device.MetaObject.ObjectGuid == this._objectGuid);
            // With no stored rows, an empty binding of the first matching device type still
            // supplies the column layout. No rows are added in that case, because deviceBindings
            // is empty.
            this._deviceBinding = (deviceBindings.Count() == 0) ? this.GetDeviceTypes() : deviceBindings.First();

            if (this._deviceBinding == null)
            {
                return;
            }

            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this._deviceBinding.GetType());
            this._deviceDataTable = new DeviceDataTable
            {
                DeviceAdapter = this._deviceAdapter
            };

            // Iterate through all properties of device and bind columns according to its attributes.
            foreach (PropertyDescriptor descriptor in properties)
            {
                Attribute visibleInGridAttribute = descriptor.Attributes[typeof(VisibleInGridAttribute)];
                Attribute displayNameLocalizedAttribute = descriptor.Attributes[typeof(DisplayNameLocalizedAttribute)];
                Attribute readOnlyPropertyAttribute = descriptor.Attributes[typeof(ReadOnlyPropertyAttribute)];
                Attribute parameterBindingAttribute = descriptor.Attributes[typeof(CodeBase.DeviceBinding.ParameterBindAttribute)];
                Attribute positionIdAttribute = descriptor.Attributes[typeof(CodeBase.DeviceBinding.PositionIdAttribute)];
                Attribute maximumElementsAttribute = descriptor.Attributes[typeof(MaximumElementsAttribute)];
                Attribute ignorePropertyAttribute = descriptor.Attributes[typeof(IIgnoreProperty)];

                bool isVisibleInGridAttribute = visibleInGridAttribute != null;
                bool isDisplayNameLocalizedAttribute = displayNameLocalizedAttribute != null;
                bool isReadOnlyPropertyAttribute = readOnlyPropertyAttribute != null;
                bool isParameterBindingAttribute = parameterBindingAttribute != null;
                bool isPositionIdAttribute = positionIdAttribute != null;
                bool isMaximumElementsAttribute = maximumElementsAttribute != null;
                bool isIgnorePropertyAttribute = ignorePropertyAttribute != null;

                DisplayNameLocalizedAttribute localizedAttribute = isDisplayNameLocalizedAttribute ? (DisplayNameLocalizedAttribute)displayNameLocalizedAttribute : null;
                CodeBase.DeviceBinding.ParameterBindAttribute bindingAttribute = isParameterBindingAttribute ? (CodeBase.DeviceBinding.ParameterBindAttribute)parameterBindingAttribute : null;
                CodeBase.DeviceBinding.PositionIdAttribute positionAttribute = isPositionIdAttribute ? (CodeBase.DeviceBinding.PositionIdAttribute)positionIdAttribute : null;
                MaximumElementsAttribute maximumAttribute = isMaximumElementsAttribute ? (MaximumElementsAttribute)maximumElementsAttribute : null;
                IIgnoreProperty ignoreAttribute = isIgnorePropertyAttribute ? (IIgnoreProperty)ignorePropertyAttribute : null;

                bool isIgnored = isIgnorePropertyAttribute ? ignoreAttribute.IsIgnoreProperty : false;

                // This property should be included as a column.
                if (isVisibleInGridAttribute && !isIgnored)
                {
                    // Columns should get their header text from DisplayNameLocalizedAttribute.
                    PropertyDescription propertyDescription = this._deviceAdapter.GetPropertyDescription(this._deviceBinding.GetType(), descriptor.Name);

                    // Returns property type from the underlying type if nullable. For example returns UInt32 instead of UInt32? if nullable.
                    Type propertyType = descriptor.PropertyType.IsGenericType && descriptor.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>)
                        ? descriptor.PropertyType.GetGenericArguments()[0]
                        : descriptor.PropertyType;

                    string headerText = propertyDescription != null ? propertyDescription.VisibleName : null;

                    DeviceDataColumn column = new DeviceDataColumn
                    {
                        ColumnName = descriptor.Name,
                        PropertyType = propertyType,
                        DataType = propertyType.IsEnum ? propertyType : typeof(string),
                        HeaderText = isDisplayNameLocalizedAttribute ? localizedAttribute.DisplayName : headerText == null ? descriptor.Name : headerText,
                        ReadOnly = isReadOnlyPropertyAttribute || this._isReadonly,
                        ParameterId = isParameterBindingAttribute ? bindingAttribute.Id : (long?)null,
                        PositionId = isPositionIdAttribute ? positionAttribute.Offset.Value : -1,
                        MaximumElements = isMaximumElementsAttribute ? maximumAttribute.MaximumElements : 0
                    };

                    this._deviceDataTable.Columns.Add(column);
                }
            }

            // Iterate through all device instances and insert relevant data into table.
            foreach (IDeviceBinding device in deviceBindings)
            {
                DataRow dataRow = this._deviceDataTable.NewRow();
                for (int i = 0; i < this._deviceDataTable.Columns.Count; i++)
                {
                    DeviceDataColumn column = this._deviceDataTable.Columns[i] as DeviceDataColumn;
                    object propertyValue = properties[column.ColumnName].GetValue(device);
                    if (propertyValue != null)
                    {
                        // 9 significant digits, otherwise counterslection fails because count is matched as int instead of real.
                        if (propertyValue is float)
                        {
                            dataRow[i] = ((float)propertyValue).ToString("G9", CultureInfo.InvariantCulture);
                        }
                        else if (propertyValue is IEnumerable<string>)
                        {
                            IEnumerable<string> propertyValueEnum = propertyValue as IEnumerable<string>;
                            // Tag lists are shown one entry per line. Saving splits them on
                            // newline characters again.
                            dataRow[i] = string.Join(Environment.NewLine.ToString(), propertyValueEnum.ToArray());
                        }
                        else
                        {
                            dataRow[i] = propertyValue;
                        }
                    }
                }

                this._deviceDataTable.Rows.Add(dataRow);
                // Every loaded row is marked so its error text is computed the first time it is
                // drawn.
                this._rowIndexChanged.Mark(this._deviceDataTable.Rows.Count - 1);
            }

            var bindingSource = new BindingSource();
            bindingSource.DataSource = this._deviceDataTable;
            // Assigning DataSource raises DataSourceChanged, which rebuilds the grid columns from
            // _deviceDataTable. The table must therefore be filled before this line.
            this.DataSource = bindingSource;

            this.UpdateAllowUserToDeleteRows();

            this.CheckParameterCount();
        }

        /// <summary>
        /// Saves the grid content to be persisted.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This method cannot be static.")]
        public void Save()
        {
        }

        /// <summary>
        /// Reloads the grid using the local Load method. This method removes the user from any grid cell edit operation currently
        /// executed.
        /// </summary>
        public void Reload()
        {
            if (SystemInstances.Engine.Projects.PrimaryProject != null && SystemInstances.ObjectMgr.ExistsObject(this._projectHandle, this._objectGuid))
            {
                this.Load();
                this.UpdateGridCellsStyle();
            }
        }

        /// <summary>
        /// Returns whether or not the input location can be selected.
        /// </summary>
        /// <param name="position">The position in the text file.</param>
        /// <param name="length">The length of the text in the text file.</param>
        /// <returns>true if a position can be selected.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This method cannot be static.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public bool CanSelectPosition(long position, int length)
        {
            // The position packs a parameter offset and a bit offset. The bit offset is compared
            // with each column's PositionId, and the offset minus the header's FirstParameterId
            // gives the data-table row. For example, FirstParameterId 1000 and offset 1003 give
            // row 3.
            long iOFfset = -1;
            short wBitOffset = -1;
            PositionHelperWrapper.SplitPosition(position, out iOFfset, out wBitOffset);

            // Is indexied device.
            if (this._deviceBinding is IDeviceIndexed)
            {
                long firstParameterId = this._deviceAdapter.GetParametersListHeader(this._deviceBinding.GetType()).FirstParameterId;
                bool isColumnMatch = false;
                iOFfset -= firstParameterId;

                for (int i = 0; i < this._deviceDataTable.Columns.Count; i++)
                {
                    if ((this._deviceDataTable.Columns[i] as DeviceDataColumn).PositionId == wBitOffset)
                    {
                        isColumnMatch = true;
                        break;
                    }
                }

                // A column must match and the row must fall within the grid's row count; both are
                // needed to return true.
                if (isColumnMatch)
                {
                    int rowIndex = (int)iOFfset;
                    if (rowIndex >= 0 && rowIndex < this.Rows.Count)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Selects the input position.
        /// </summary>
        /// <param name="position">The position in the text file.</param>
        /// <param name="length">The length of the text in the text file.</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This method cannot be static.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public void SelectPosition(long position, int length)
        {
            // Selection needs the owning tab to be visible. When it is not, the request is stored,
            // and it is replayed once the tab control changes its selected tab.
            if (this.ParentTabControl.SelectedTab == this.ParentTabPage)
            {
                long iOFfset = -1;
                short wBitOffset = -1;
                PositionHelperWrapper.SplitPosition(position, out iOFfset, out wBitOffset);

                // Is indexied device.
                if (this._deviceBinding is IDeviceIndexed)
                {
                    long firstParameterId = this._deviceAdapter.GetParametersListHeader(this._deviceBinding.GetType()).FirstParameterId;
                    int columnIndex = 0;
                    bool isColumnMatch = false;
                    iOFfset -= firstParameterId;

                    for (; columnIndex < this._deviceDataTable.Columns.Count; columnIndex++)
                    {
                        if ((this._deviceDataTable.Columns[columnIndex] as DeviceDataColumn).PositionId == wBitOffset)
                        {
                            isColumnMatch = true;
                            break;
                        }
                    }

                    if (isColumnMatch)
                    {
                        // The computed index is a data-table index. It is mapped to the grid row,
                        // which differs after sorting, before scrolling and selecting.
                        int rowIndex = this.GetGridRowIndex((int)iOFfset);
                        if (rowIndex >= 0 && rowIndex < this.Rows.Count)
                        {
                            this.ClearSelection();
                            this.FirstDisplayedScrollingRowIndex = rowIndex;
                            this.Rows[rowIndex].Cells[columnIndex].Selected = true;
                        }
                    }
                }
            }
            else
            {
                this._position = position;
                this._length = length;
                this._needSelectControl = true;
                this.ParentTabControl.SelectedIndexChanged += this.TabControl_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Returns whether or not the given standard command is properly supported.
        /// </summary>
        /// <param name="commandGuid">Id of standard command.</param>
        /// <returns>True if command can be executed, otherwise false.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "The parameter name is correct.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This method cannot be static.")]
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return commandGuid == CommandGuids.EditCopyCommandGuid || commandGuid == CommandGuids.PasteCommandGuid;
        }

        /// <summary>
        /// Executes the given standard command.
        /// </summary>
        /// <param name="commandGuid">Id of standard command.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "The parameter name is correct.")]
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Implementation is specific to DeviceDataGrid objects.")]
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1024:ColonsMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "This seems to be a false positive on SA1126 when using the typeof keyword on a type which accepts a generic parameter.")]
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            if (commandGuid == CommandGuids.EditCopyCommandGuid)
            {
                string stringValue = null;
                bool isAddSeparator = false;

                // Copy walks every grid row and column and keeps only selected cells. Cells are
                // tab separated within a row, and rows end with "\r\n", which matches the format
                // that paste splits on.
                for (int i = 0; i < this.Rows.Count; i++)
                {
                    isAddSeparator = false;
                    for (int j = 0; j < this.Columns.Count; j++)
                    {
                        DeviceDataColumn column = this._deviceDataTable.Columns[j] as DeviceDataColumn;
                        DataGridViewCell cell = this.Rows[i].Cells[j];
                        if (cell.Selected)
                        {
                            // Join multiline values with commas and collect the cell text for the clipboard.
                            if (column.DataType.IsEnum && cell.Value != null)
                            {
                                object enumObject = ToEnum(column.DataType, cell.Value.ToString());
                                stringValue = stringValue + enumObject.ToString() + "\t";
                            }
                            else if (column.PropertyType == typeof(IEnumerable<string>) && cell.Value != null)
                            {
                                string val = cell.Value.ToString().Replace(Environment.NewLine, ", ");
                                stringValue = stringValue + val + "\t";
                            }
                            else
                            {
                                stringValue += cell.Value + "\t";
                            }

                            isAddSeparator = true;
                        }
                    }

                    // The last cell of each row left a trailing tab. It is cut before the row's
                    // line break is added. Rows with no selected cell add nothing, so the result
                    // holds only the selected block.
                    if (isAddSeparator && stringValue != null)
                    {
                        stringValue = stringValue.Substring(0, stringValue.Length - 1);
                        stringValue += "\r\n";
                    }
                }

                if (stringValue != null)
                {
                    // Every row that has a selected cell ends in "\r\n". Cutting the last two
                    // characters drops the final line break, so the clipboard text has no trailing
                    // empty line.
                    stringValue = stringValue.Substring(0, stringValue.Length - 2);
                    // If every selected cell was empty, the text can end up empty.
                    // Clipboard.SetText rejects an empty string, so a single space is placed
                    // instead.
                    stringValue = string.IsNullOrEmpty(stringValue) ? " " : stringValue;
                    Clipboard.SetText(stringValue);
                }
            }
            else if (commandGuid == CommandGuids.PasteCommandGuid && Clipboard.ContainsText() && !this._isOnline)
            {
                bool isPasteValid = true;
                // The clipboard text is split on "\r\n" without dropping empty entries. Text
                // copied from elsewhere often ends with a line break, and that produces a final
                // empty string; both loops stop at the first empty line.
                string[] rows = Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.None);

                // This first pass only validates: every non-read-only target cell must parse, and
                // tag lists must fit MaximumElements. Nothing is written unless the whole block
                // passes, so a bad value never leaves a half-pasted row.
                for (int i = 0; i < rows.Count(); i++)
                {
                    if (string.IsNullOrEmpty(rows[i]))
                    {
                        break;
                    }

                    string[] columns = rows[i].Split('\t');
                    // Pasting starts at the display position of the current cell, or column 0 when
                    // there is none. Clipboard columns beyond the last grid column are ignored.
                    int startingColumnIndex = CurrentCell == null ? 0 : CurrentCell.OwningColumn.DisplayIndex;

                    for (int j = startingColumnIndex, k = 0; j < Columns.Count && k < columns.Length; j++, k++)
                    {
                        // j counts display positions. GetColumnIndex maps each one to the model
                        // column, so the check looks at the column the user actually sees there
                        // after columns were reordered.
                        DeviceDataColumn column = this._deviceDataTable.Columns[GetColumnIndex(j)] as DeviceDataColumn;
                        if (column.ReadOnly)
                        {
                            continue;
                        }

                        object parsedValue = null;
                        if (!TryParse(column.PropertyType, columns[k], out parsedValue))
                        {
                            if (string.IsNullOrEmpty(columns[k]))
                            {
                                VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.DeviceDataGrid_CannotInsertEmptyValues, Columns[j].HeaderText, Strings.DeviceDataGrid_DataTypeDoesNotMatch));
                            }
                            else
                            {
                                VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.DeviceDataGrid_CannotBeInserted, columns[k], Columns[j].HeaderText, Strings.DeviceDataGrid_DataTypeDoesNotMatch));
                            }

                            isPasteValid = false;
                            break;
                        }

                        if (column.PropertyType == typeof(IEnumerable<string>))
                        {
                            string[] tempTagList = parsedValue as string[];
                            int maximumElements = column.MaximumElements;

                            // A tag list with more entries than MaximumElements is rejected. A
                            // column without MaximumElementsAttribute has 0 here, so any non-empty
                            // list is rejected for it.
                            if (tempTagList.Length > maximumElements)
                            {
                                VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.MultilineTextBoxCell_MaximumElementsError, maximumElements, Columns[j].HeaderText));
                                isPasteValid = false;
                                break;
                            }
                        }
                    }

                    if (!isPasteValid)
                    {
                        break;
                    }
                }

                if (isPasteValid)
                {
                    long maxCountParameter = this.GetMaxCountParameter();

                    // Changes can only be written through an editor that gives an object to
                    // modify. Without one, the paste ends before any row is touched.
                    if (this.GetCurrentEditor().GetObjectToModify() == null)
                    {
                        return;
                    }

                    int currentRowIndex = this.CurrentRow == null ? 0 : this.CurrentRow.Index;
                    for (int i = 0; i < rows.Count(); i++)
                    {
                        if (string.IsNullOrEmpty(rows[i]))
                        {
                            break;
                        }

                        string[] columns = rows[i].Split('\t');

                        // Paste in an empty space
                        if (currentRowIndex == this._deviceDataTable.Rows.Count)
                        {
                            if (maxCountParameter == 0 || currentRowIndex < maxCountParameter)
                            {
                                DataRow dataRow = this._deviceDataTable.NewRow();
                                int startingColumnIndex = CurrentCell == null ? 0 : CurrentCell.OwningColumn.DisplayIndex;

                                for (int j = startingColumnIndex, k = 0; j < Columns.Count && k < columns.Length; j++, k++)
                                {
                                    // This branch indexes the model column with the display
                                    // position j but stores the value at GetColumnIndex(j). Both
                                    // give the same column only while columns are in their
                                    // original display order.
                                    DeviceDataColumn column = this._deviceDataTable.Columns[j] as DeviceDataColumn;

                                    if (!column.ReadOnly)
                                    {
                                        object parsedValue = null;
                                        if (TryParse(column.PropertyType, columns[k], out parsedValue))
                                        {
                                            if (column.PropertyType == typeof(IEnumerable<string>))
                                            {
                                                string[] tempTagList = parsedValue as string[];
                                                dataRow.SetField<object>(GetColumnIndex(j), string.Join(Environment.NewLine, tempTagList));
                                            }
                                            else
                                            {
                                                dataRow.SetField<object>(GetColumnIndex(j), parsedValue);
                                            }
                                        }
                                    }
                                }

                                this._deviceDataTable.Rows.Add(dataRow);

                                // Update DeviceBinding to have an empty line; the last line in the grid is the empty line.
                                IDeviceBinding binding = this.GetDeviceBinding(currentRowIndex, -1, true, dataRow);
                                int gridRowIndex = this.GetGridRowIndex(currentRowIndex);
                                this.UpdateDeviceBinding(gridRowIndex, binding);

                                // Increment by one since a new empty row is created.
                                currentRowIndex++;

                                // Cleanup when the first pasted line is empty.
                                if (Rows.Count - this._deviceDataTable.Rows.Count == 2)
                                {
                                    Rows.RemoveAt(Rows.Count - 2);
                                }
                            }
                        }
                        else
                        {
                            // Not last empty line so replace the values with clipboard.
                            object[] items = this._deviceDataTable.Rows[currentRowIndex].ItemArray;

                            // Paste in all available added columns and skip remaining empty columns
                            for (int j = this.CurrentCell.OwningColumn.DisplayIndex, k = 0; j < Columns.Count && k < columns.Length; j++, k++)
                            {
                                items[GetColumnIndex(j)] = columns[k] as string;
                            }

                            for (int j = 0; j < this._deviceDataTable.Columns.Count; j++)
                            {
                                DeviceDataColumn column = this._deviceDataTable.Columns[j] as DeviceDataColumn;

                                if (!column.ReadOnly)
                                {
                                    object parsedValue = null;
                                    if (TryParse(column.PropertyType, items[j], out parsedValue))
                                    {
                                        if (column.PropertyType == typeof(IEnumerable<string>))
                                        {
                                            string[] tempTagList = parsedValue as string[];
                                            this.Rows[currentRowIndex].Cells[j].Value = string.Join(Environment.NewLine, tempTagList);
                                        }
                                        else
                                        {
                                            this.Rows[currentRowIndex].Cells[j].Value = parsedValue;
                                        }
                                    }
                                }
                            }

                            IDeviceBinding binding = this.GetDeviceBinding(currentRowIndex, -1, true);
                            this.UpdateDeviceBinding(currentRowIndex, binding);

                            // Increment by one after merge paste with the below line incase more than one row is pasted.
                            currentRowIndex++;
                        }

                        // Each pasted line can reach MaxCount, so the add-row permission is
                        // re-evaluated after every line.
                        this.CheckParameterCount();
                    }
                }

                this.UpdateGridCellsStyle();
            }
        }

        /// <summary>
        /// Whether this view should be set online or not.
        /// </summary>
        /// <param name="isOnline">True if it should be online, otherwise false.</param>
        public void UpdateOnlineMode(bool isOnline)
        {
            // Online mode removes both add and delete permission. Cell edits are blocked
            // separately in OnCellBeginEdit and OnKeyUp.
            this._isOnline = isOnline;
            this.UpdateAllowUserToAddRows();
            this.UpdateAllowUserToDeleteRows();
        }

        /// <summary>
        /// Disposes of unmanaged and managed resources.
        /// </summary>
        /// <param name="disposing">A value indicating whether managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // These handlers mirror the ones added in the constructor.
            if (disposing && ComponentManager.Singleton != null && ComponentManager.Singleton.IsSystemInstanceAvailable<ILanguageModelManager>())
            {
                var languageModelMgr = SystemInstances.LanguageModelMgr as ILanguageModelManager21;
                languageModelMgr.SignatureInserted -= this.MarkAllRows;
                languageModelMgr.SignatureChanged -= this.MarkAllRows;
                languageModelMgr.SignatureDeleted -= this.MarkAllRows;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Fines the TabPage who owns a control.
        /// </summary>
        /// <param name="control">Control to find TabPage owner.</param>
        /// <returns>TabPage of the input control.</returns>
        private static TabPage FindParentTabControl(Control control)
        {
            // The search walks up the parents until it finds a TabPage. A control with no TabPage
            // above it reaches a null parent, and the next step throws.
            if (control.Parent is TabPage)
            {
                return control.Parent as TabPage;
            }

            return FindParentTabControl(control.Parent);
        }

        /// <summary>
        /// Returns the default value of an object with the given type.
        /// </summary>
        /// <param name="type">Type to fetch default value.</param>
        /// <returns>The default value of the input type.</returns>
        private static object GetDefault(Type type)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            else if (type.IsEnum)
            {
                // Enums default to their first declared value. Reference types other than string
                // give null.
                Array enumValues = Enum.GetValues(type);
                if (enumValues.Length > 0)
                {
                    return enumValues.GetValue(0);
                }
            }
            else if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }

            return null;
        }

        /// <summary>
        /// Returns a newly created device binding based on the given type.
        /// </summary>
        /// <param name="deviceBindingType">A given device binding type.</param>
        /// <param name="metaObject">The meta object associated with the device.</param>
        /// <returns>A newly created device binding which is basically empty.</returns>
        private static IDeviceBinding GetEmptyCopyDeviceBinding(Type deviceBindingType, IMetaObject metaObject)
        {
            // The binding type must have a public parameterless constructor; otherwise the result
            // is null and the next call throws.
            var binding = deviceBindingType.Assembly.CreateInstance(deviceBindingType.FullName) as IDeviceBinding;
            binding.SetDeviceBinding(metaObject);
            return binding;
        }

        /// <summary>
        /// Remove blank spaces between each word and store String into array.
        /// </summary>
        /// <param name="array">Array to be trimmed.</param>
        /// <returns>A trimmed array.</returns>
        private static string[] Trim(string[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = array[i].Trim();
            }

            return array;
        }

        /// <summary>
        /// Get a device binding of the same type with the given device binding instace.
        /// </summary>
        /// <param name="sourceDeviceBinding">The totally the same type with the new one to be returned.</param>
        /// <returns>A new device binding.</returns>
        private static IDeviceBinding GetEmptyCopyDeviceBinding(IDeviceBinding sourceDeviceBinding)
        {
            IDeviceBinding copy = GetEmptyCopyDeviceBinding(sourceDeviceBinding.GetType(), sourceDeviceBinding.MetaObject);

            // DeviceDataGrid only works with IDeviceIndexed devices.
            IDeviceIndexed newIndexed = copy as IDeviceIndexed;
            // Indexed copies keep the source index, so a binding built from this template already
            // points at the same parameter slot.
            if (newIndexed != null)
            {
                newIndexed.Index = (sourceDeviceBinding as IDeviceIndexed).Index;
            }

            return copy;
        }

        /// <summary>
        /// Returns a given string of enum type to its enum value.
        /// </summary>
        /// <param name="enumType">Input enum type.</param>
        /// <param name="value">Input string to convert to enum.</param>
        /// <returns>Converted enum from the given string.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "For consistency, all helpers are instance methods.")]
        private static object ToEnum(Type enumType, string value)
        {
            // Empty text gives the type default: the first enum value, or null for an enum with no
            // members.
            if (string.IsNullOrEmpty(value))
            {
                return GetDefault(enumType);
            }

            // The localized description is matched first, exactly as shown in the combo box. The
            // member name is then tried case-insensitively, and Enum.Parse throws when neither
            // matches.
            foreach (FieldInfo enumField in enumType.GetFields())
            {
                DescriptionLocalizedAttribute[] attributes = (DescriptionLocalizedAttribute[])enumField.GetCustomAttributes(typeof(DescriptionLocalizedAttribute), false);

                if (attributes.Length > 0 && attributes[0].Description == value)
                {
                    return Enum.Parse(enumType, enumField.Name);
                }
            }

            return Enum.Parse(enumType, value, true);
        }

        /// <summary>
        /// Method called when a signature is changed in the language model to mark all coresponding rows for error message update.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">object containing event data.</param>
        private void MarkAllRows(object sender, SignatureChangedEventArgs e)
        {
            this._rowIndexChanged.MarkAllRows(this.RowCount);
        }

        /// <summary>
        /// Method called when selection in TabControl is Changed, do not immediately navigate to position source.
        /// </summary>
        /// <param name="sender">Object who raises TabControl_SelectedIndexChanged event.</param>
        /// <param name="e">event args.</param>
        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler removes itself first, so each deferred request is replayed at most once,
            // even if the tab change did not bring this grid's page forward.
            this.ParentTabControl.SelectedIndexChanged -= this.TabControl_SelectedIndexChanged;
            if (this._needSelectControl)
            {
                this.SelectPosition(this._position, this._length);
                this._needSelectControl = false;
            }
        }

        /// <summary>
        /// Method called when a data error occurs.
        /// Currently ignore the exception thrown from the FormattedValueParsing method of the control
        /// because the exception is due to conversion error and should be handled by CellErrorTextNeeded event.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        [SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods", Justification = "This event allows to programmatically monitor when FormatException occurs.")]
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // No action needed for certain exceptions.
        }

        /// <summary>
        /// Method called when a key is released.
        /// Currently following are handled:
        /// - F2 - to initiate editing.
        /// - Del - to delete row.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (this._isOnline)
            {
                return;
            }

            if (e.KeyCode == Keys.F2)
            {
                this.BeginEdit(false);
            }

            if (e.KeyCode == Keys.Delete)
            {
                // Only bound rows are removed; the new-row placeholder has no DataRowView and
                // stays in place.
                DataGridViewSelectedRowCollection collection = this.SelectedRows;

                if (collection.Count > 0 && !this._isReadonly && this._allowUserToDeleteRows)
                {
                    if (this.GetCurrentEditor().GetObjectToModify() == null)
                    {
                        return;
                    }

                    if (VeltebexMessageBox.ShowQuestion(Strings.DeviceDataGrid_WantToRemoveDevice, MessageBoxButtons.YesNo) == DialogResult.Yes &&
                        this._deviceBinding is IDeviceIndexed)
                    {
                        foreach (DataGridViewRow row in collection)
                        {
                            if (row.DataBoundItem is DataRowView)
                            {
                                this.Rows.Remove(row);
                            }
                        }

                        // As after paste, an extra blank row can remain next to the placeholder,
                        // and it is removed.
                        if (Rows.Count - this._deviceDataTable.Rows.Count == 2)
                        {
                            Rows.RemoveAt(Rows.Count - 2);
                        }

                        // All remaining rows are rewritten, because deletion shifts the index of
                        // every row after the removed ones.
                        this.UpdateAll();
                        this.CheckParameterCount();
                    }
                }
            }
        }

        /// <summary>
        /// Method called when the data source has been assigned to the control. Configures the visual style for the grid.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "This seems to be a false positive on SA1126 when using the typeof keyword on a type which accepts a generic parameter.")]
        private void OnDataSourceChanged(object sender, EventArgs e)
        {
            // Columns are rebuilt from the data table each time the source changes.
            // AutoGenerateColumns is off, so the grid would otherwise show no columns.
            Columns.Clear();

            // Bind grid columns
            foreach (DeviceDataColumn column in this._deviceDataTable.Columns)
            {
                PropertyDescription propertyDescription = this._deviceAdapter.GetPropertyDescription(this._deviceBinding.GetType(), column.ColumnName);

                var headerText = propertyDescription != null && propertyDescription.Unit != null
                     ? string.Format(CultureInfo.InvariantCulture, "{0} ({1})", column.HeaderText, propertyDescription.Unit)
                     : column.HeaderText;

                // Properties carrying a variable-name verifier get the single-line mapping column.
                // This check comes first, so it takes precedence over the tag-list, enum and
                // checkbox column types.
                var isMappingVariable = false;
                if (propertyDescription != null)
                {
                    PropertyInfo propertyInfo = propertyDescription.PropInfo;
                    var isMappingVar = propertyInfo.GetCustomAttributes(typeof(MappingVariableNameVerifierAttribute), true).Length > 0;
                    var isVar = propertyInfo.GetCustomAttributes(typeof(VariableNameVerifierAttribute), true).Length > 0;

                    isMappingVariable = isMappingVar || isVar;
                }

                // Cells should be rendered based on binding type, i.e IList<String> as a string or bool as checkbox.
                // Each cell type has its own style, and not all possible values can be displayed within the style bounds. For instance
                // Textbox cannot display multiple lines. Multiline default.
                if (isMappingVariable)
                {
                    DataGridViewSingleLineMappingVariableColumn dataGridViewCustomTextBoxColumn = new DataGridViewSingleLineMappingVariableColumn();
                    dataGridViewCustomTextBoxColumn.HeaderText = headerText;
                    dataGridViewCustomTextBoxColumn.ValueType = column.PropertyType;
                    dataGridViewCustomTextBoxColumn.DataPropertyName = column.ColumnName;
                    Columns.Add(dataGridViewCustomTextBoxColumn);
                }
                else if (column.PropertyType == typeof(IEnumerable<string>))
                {
                    DataGridViewMultilineTextBoxColumn dataGridViewCustomTextBoxColumn = new DataGridViewMultilineTextBoxColumn();
                    // The editor's line limit follows the column's MaximumElements; 0 when the
                    // property has no limit attribute.
                    dataGridViewCustomTextBoxColumn.MaxLines = column.MaximumElements;
                    dataGridViewCustomTextBoxColumn.HeaderText = headerText;
                    dataGridViewCustomTextBoxColumn.ValueType = column.PropertyType;
                    dataGridViewCustomTextBoxColumn.DataPropertyName = column.ColumnName;
                    Columns.Add(dataGridViewCustomTextBoxColumn);
                }
                else if (column.PropertyType.IsEnum)
                {
                    DataGridViewComboBoxColumn comboBoxColumn = new DataGridViewComboBoxColumn();
                    comboBoxColumn.HeaderText = headerText;
                    comboBoxColumn.ValueType = column.PropertyType;
                    comboBoxColumn.DataPropertyName = column.ColumnName;
                    // Enum combo boxes use description pairs with Key as the stored value and
                    // Value as the visible text.
                    comboBoxColumn.DataSource = column.PropertyType.GetDescriptions();
                    comboBoxColumn.DisplayMember = "Value";
                    comboBoxColumn.ValueMember = "Key";
                    comboBoxColumn.FlatStyle = FlatStyle.Flat;
                    Columns.Add(comboBoxColumn);
                }
                else if (propertyDescription != null && propertyDescription.IsEnumerationType)
                {
                    DataGridViewComboBoxColumn comboBoxColumn = new DataGridViewComboBoxColumn();
                    comboBoxColumn.HeaderText = headerText;
                    comboBoxColumn.ValueType = column.PropertyType;
                    comboBoxColumn.DataPropertyName = column.ColumnName;
                    comboBoxColumn.DataSource = propertyDescription.EnumerationValues;
                    comboBoxColumn.DisplayMember = "VisibleName";
                    comboBoxColumn.ValueMember = "Value";
                    comboBoxColumn.FlatStyle = FlatStyle.Flat;
                    Columns.Add(comboBoxColumn);
                }
                else if (column.PropertyType == typeof(bool))
                {
                    DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn();
                    checkBoxColumn.HeaderText = headerText;
                    checkBoxColumn.ValueType = column.PropertyType;
                    checkBoxColumn.DataPropertyName = column.ColumnName;
                    Columns.Add(checkBoxColumn);
                }
                else
                {
                    DataGridViewTextBoxColumn dataGridViewCustomTextBoxColumn = new DataGridViewTextBoxColumn();
                    dataGridViewCustomTextBoxColumn.HeaderText = headerText;
                    dataGridViewCustomTextBoxColumn.ValueType = column.PropertyType;
                    dataGridViewCustomTextBoxColumn.DataPropertyName = column.ColumnName;
                    Columns.Add(dataGridViewCustomTextBoxColumn);
                }
            }

            // Make all dynamically generated columns sortable.
            foreach (DataGridViewColumn column in this.Columns.OfType<DataGridViewColumn>())
            {
                column.SortMode = DataGridViewColumnSortMode.Automatic;
            }
        }

        /// <summary>
        /// Returns the column index for the display column at the given index.
        /// </summary>
        /// <param name="displayIndex">A given display index.</param>
        /// <returns>The column index of the display column at the input index or -1 if nothing found.</returns>
        private int GetColumnIndex(int displayIndex)
        {
            // Display index is converted to model index; -1 means no column is shown at that
            // position.
            for (int i = 0; i < this.Columns.Count; i++)
            {
                if (this.Columns[i].DisplayIndex == displayIndex)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets an instance of DeviceBinding based on the recognized DeviceIdentification.
        /// </summary>
        /// <returns>Returns device bindings or null if none could be found.</returns>
        private IDeviceBinding GetDeviceTypes()
        {
            Type deviceBindingType = this._deviceAdapter.GetDeviceTypes(this._deviceIdentification).FirstOrDefault();

            if (deviceBindingType != default(Type))
            {
                return GetEmptyCopyDeviceBinding(deviceBindingType, SystemInstances.ObjectMgr.GetObjectToRead(this._projectHandle, this._objectGuid));
            }

            return null;
        }

        /// <summary>
        /// Update the whole content of the editor to the device binding.
        /// </summary>
        private void UpdateAll()
        {
            List<IDeviceBinding> deviceBindingList = new List<IDeviceBinding>();
            IEditor editor = this.GetCurrentEditor();

            for (int i = 0; i < this.Rows.Count; i++)
            {
                IDeviceBinding deviceBinding = this.GetDeviceBinding(i);
                if (deviceBinding != null)
                {
                    deviceBinding.SetDeviceBinding(editor.GetObjectToModify());
                    deviceBindingList.Add(deviceBinding);
                }
            }

            // With no rows left, the parameter list is cleared and the editor saved directly,
            // because SaveDevices would get nothing to write.
            if (deviceBindingList.Any())
            {
                this._deviceAdapter.SaveDevices(deviceBindingList);
            }
            else
            {
                this._deviceAdapter.CleanParametersList(this._deviceBinding.GetType(), new DeviceEditorWrapper(editor));
                editor.Save(true);
            }
        }

        /// <summary>
        /// Updates foreground and background color of all cells according to state.
        /// </summary>
        private void UpdateGridCellsStyle()
        {
            if (this._deviceDataTable != null)
            {
                // Styles are applied by data-table position, so they must be refreshed after
                // sorting or rebinding. OnGridSorted and OnBindingContextChanged do that.
                foreach (DataRow row in this._deviceDataTable.Rows)
                {
                    // Update style for Row index N.
                    int rowIndex = this._deviceDataTable.Rows.IndexOf(row);
                    this.UpdateRowCellsStyle(rowIndex);
                }
            }
        }

        /// <summary>
        /// Updates foreground and background colors of all cells in a row.
        /// </summary>
        /// <param name="rowIndex">Index of the row to update.</param>
        private void UpdateRowCellsStyle(int rowIndex)
        {
            IDeviceBinding deviceBinding = this.GetDeviceBinding(rowIndex);
            if (deviceBinding != null)
            {
                foreach (DeviceDataColumn column in this._deviceDataTable.Columns)
                {
                    // See if attribute is present and if device instructs it to be displayed obfuscated.
                    object[] attributes = deviceBinding.GetType().GetProperty(column.ColumnName).GetCustomAttributes(typeof(IObfuscatedPropertyAttribute), true);
                    IObfuscatedPropertyAttribute isObfuscatedAttribute = (attributes.Length > 0) ? attributes[0] as IObfuscatedPropertyAttribute : null;
                    bool isObfuscated = isObfuscatedAttribute != null ? isObfuscatedAttribute.IsObfuscated(deviceBinding) : false;

                    int columnIndex = this._deviceDataTable.Columns.IndexOf(column.ColumnName);

                    if (isObfuscated)
                    {
                        // Set cell to gray.
                        this.Rows[rowIndex].Cells[columnIndex].Style.BackColor = Color.LightGray;
                        this.Rows[rowIndex].Cells[columnIndex].Style.ForeColor = Color.LightGray;
                        this.Rows[rowIndex].Cells[columnIndex].Style.SelectionForeColor = this.DefaultCellStyle.SelectionBackColor;
                    }
                    else
                    {
                        // Set cell back to defaults.
                        this.Rows[rowIndex].Cells[columnIndex].Style.BackColor = this.DefaultCellStyle.BackColor;
                        this.Rows[rowIndex].Cells[columnIndex].Style.ForeColor = this.DefaultCellStyle.ForeColor;
                        this.Rows[rowIndex].Cells[columnIndex].Style.SelectionForeColor = this.DefaultCellStyle.SelectionForeColor;
                    }
                }
            }
        }

        /// <summary>
        /// When binding is changed force update grid colors based on visibility attributes.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            this.UpdateGridCellsStyle();
        }

        /// <summary>
        /// When grid is sorted force update grid colors based on visibility attributes.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void OnGridSorted(object sender, EventArgs e)
        {
            this.UpdateGridCellsStyle();
        }

        /// <summary>
        /// Event handler for cell validation after the system completes the validation.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Update background and font color according to cell type
            this.UpdateRowCellsStyle(e.RowIndex);

            // Get old value.
            string oldValue = this.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string;
            string newValue = e.FormattedValue as string;
            // Only real changes are checked. The new-row placeholder is skipped, because it has no
            // binding until the row is committed.
            if (oldValue != newValue)
            {
                // Verifying changes in empty row.
                if (this.AllowUserToAddRows && e.RowIndex == this.Rows.Count - 1)
                {
                    // Change in empty row.
                    return;
                }

                DeviceDataColumn column = this._deviceDataTable.Columns[e.ColumnIndex] as DeviceDataColumn;
                DataGridViewColumn dataGridViewColumn = this.Columns[e.ColumnIndex];
                // Combo box columns are skipped because their value always comes from the list.
                if (!column.ReadOnly && dataGridViewColumn.GetType() != typeof(DataGridViewComboBoxColumn))
                {
                    object value = null;
                    if (!TryParse(column.PropertyType, newValue, out value))
                    {
                        PropertyDescription propertyDescription = this._deviceAdapter.GetPropertyDescription(this._deviceBinding.GetType(), column.ColumnName);
                        object defaultValue = null;
                        bool isDefaultValueInsert = false;
                        if (propertyDescription != null)
                        {
                            defaultValue = propertyDescription.DefaultValue;
                            isDefaultValueInsert = TryParse(column.PropertyType, defaultValue, out value);
                        }

                        // A failed parse resets the cell to the description's default when that
                        // parses, otherwise to the type default, and then warns with the expected
                        // type code.
                        defaultValue = !isDefaultValueInsert ? GetDefault(column.PropertyType) : value;

                        string expectedType = Type.GetTypeCode(column.PropertyType).ToString();
                        string message = null;

                        if (string.IsNullOrEmpty(newValue))
                        {
                            message = string.Format(CultureInfo.InvariantCulture, Strings.DeviceDataGrid_DataTypeEmptyValues, dataGridViewColumn.HeaderText, expectedType);
                        }
                        else
                        {
                            message = string.Format(CultureInfo.InvariantCulture, Strings.DeviceDataGrid_DataType, newValue, expectedType);
                        }

                        this.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = defaultValue;
                        VeltebexMessageBox.ShowWarning(message);
                    }
                }
            }

            // Only edits started through OnCellBeginEdit are saved here, so code that sets cell
            // values does not trigger a save.
            if (this._editing)
            {
                int gridRowIndex = e.RowIndex;
                // The data-table index is passed so that an indexed device keeps its stored index
                // after sorting.
                IDeviceBinding deviceBinding = this.GetDeviceBinding(gridRowIndex, this.GetDataTableRowIndex(gridRowIndex));
                if (deviceBinding != null)
                {
                    IMetaObject metaObject = this.GetCurrentEditor().GetObjectToModify();
                    if (metaObject != null)
                    {
                        deviceBinding.SetDeviceBinding(metaObject);
                        this._deviceAdapter.SaveDevice(deviceBinding);
                        this._rowIndexChanged.Mark(gridRowIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the current editor.
        /// </summary>
        /// <returns>The current editor.</returns>
        private IEditor GetCurrentEditor()
        {
            return SystemInstances.Engine.EditorManager.GetCurrentEditor(this._projectHandle, this._objectGuid);
        }

        /// <summary>
        /// Event handler method for when editing a cell begins.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // If synchronization is performed, fields may not be edited.
            if (this._isOnline)
            {
                e.Cancel = true;
                return;
            }

            DeviceDataColumn column = this._deviceDataTable.Columns[e.ColumnIndex] as DeviceDataColumn;
            IDeviceBinding deviceBinding = this.GetDeviceBinding(e.RowIndex);

            if (deviceBinding != null)
            {
                // A property can declare itself read-only depending on the row's own values, so
                // the check runs per row and not only per column.
                object[] attributes = deviceBinding.GetType().GetProperty(column.ColumnName).GetCustomAttributes(typeof(IReadOnlyPropertyAttribute), true);
                if (attributes.Length > 0 && (attributes[0] as IReadOnlyPropertyAttribute).IsReadOnly(deviceBinding))
                {
                    e.Cancel = true;
                }
            }

            // Edit operations can only be carried out in the editor.
            if (this.GetCurrentEditor().GetObjectToModify() == null)
            {
                e.Cancel = true;
            }

            if (!e.Cancel)
            {
                this._editing = true;
            }
        }

        /// <summary>
        /// Event handler for when the processes of validating a row should be completed.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void OnRowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (this._editing)
            {
                this._editing = false;
                int rowIndex = e.RowIndex;
                int dataTableIndex = this.GetDataTableRowIndex(rowIndex);

                IDeviceBinding deviceBinding = this.GetDeviceBinding(rowIndex, dataTableIndex);
                // Multiline editing can grow a row. Leaving the row sets its height back to the
                // standard cell height.
                this.Rows[rowIndex].MinimumHeight = CellHeight;
                this.Rows[rowIndex].Height = CellHeight;

                if (deviceBinding != null)
                {
                    // Read-only parameters, may get changed by user by typing. System ignores all changes to readonly fields.
                    // Therefore we need to reload all values from the underlying Binding for read only parameters to keep values
                    // displayed in the grid correct.
                    Type deviceBindingType = deviceBinding.GetType();
                    PropertyInfo[] propertyInfos = deviceBindingType.GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                    for (int i = 0; i < propertyInfos.Length; i++)
                    {
                        PropertyInfo propertyInfo = propertyInfos[i];

                        object[] attributes = propertyInfo.GetCustomAttributes(typeof(IReadOnlyPropertyAttribute), true);
                        if (attributes.Length > 0 && (attributes[0] as IReadOnlyPropertyAttribute).IsReadOnly(deviceBinding))
                        {
                            // We must set property value to the default string defined in XML.
                            PropertyDescription description = this._deviceAdapter.GetPropertyDescription(deviceBindingType, propertyInfo.Name);

                            // Safety check
                            if (description != null)
                            {
                                object value = TypeDescriptor.GetConverter(propertyInfo.PropertyType).ConvertFrom(description.DefaultValue);
                                propertyInfo.SetValue(deviceBinding, value);
                            }
                        }
                    }

                    this.UpdateDeviceBinding(rowIndex, deviceBinding);
                }
            }
        }

        /// <summary>
        /// Event handler method for when the user has removed row(s).
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void OnRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            int dataViewIndex = e.RowIndex;
            // Removing rows shifts every later row up. Flags at or after the first removed index
            // no longer belong to the same row, so they are cleared and then set again for every
            // data-table row still at or after that index. This forces their error text to be
            // rebuilt.
            this._rowIndexChanged.UnmarkAll(index => index >= dataViewIndex);

            // (a grid never loaded has no table: Mono clears its rows when it is disposed)
            for (int i = dataViewIndex; i < (this._deviceDataTable?.Rows.Count ?? 0); i++)
            {
                this._rowIndexChanged.Mark(i);
            }
        }

        /// <summary>
        /// Event handler method for when an editing control is showed, and replacing with custom control.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editing control can be reused across cells. Removing the handler before adding
            // it keeps exactly one subscription.
            this.EditingControl.TextChanged -= this.OnTextChanged;
            this.EditingControl.TextChanged += this.OnTextChanged;
        }

        /// <summary>
        /// Event handler method for custom text changed on controls.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        private void OnTextChanged(object sender, EventArgs e)
        {
            // Only process events in the focused control.
            if ((sender as Control).Focused)
            {
                DataGridViewRow currentLine = this.CurrentRow;
                // The placeholder row has no binding, so typing in it saves nothing until the row
                // is committed.
                if (!currentLine.IsNewRow)
                {
                    if (this.GetCurrentEditor().GetObjectToModify() != null)
                    {
                        IDeviceBinding newValue = this.GetDeviceBinding(currentLine.Index, this.GetDataTableRowIndex(currentLine.Index));
                        this._deviceAdapter.SaveDevice(newValue);
                    }
                    else
                    {
                        // Revert to original content since no check out was completed.
                        this.RestoreRow(currentLine.Index);
                    }
                }
            }
        }

        /// <summary>
        /// Restores the device binding content for a given device.
        /// </summary>
        /// <param name="rowIndex">The index of the grid binding to restore.</param>
        private void RestoreRow(int rowIndex)
        {
            // The row is reloaded from the stored devices by position in the same filtered list
            // that Load uses. This matches the grid only while rows are unsorted, and it throws
            // when rowIndex is past the stored devices.
            IDeviceBinding deviceBinding = this._deviceAdapter.LoadDevices(this._projectHandle, true, false)
                                            .ToList()
                                            .Where(device => device.MetaObject.ParentObjectGuid == this._objectGuid || device.MetaObject.ObjectGuid == this._objectGuid)
                                            .ElementAt(rowIndex);
            this.UpdateRow(rowIndex, deviceBinding);
        }

        /// <summary>
        /// Updates Device Binding on the current editor.
        /// </summary>
        /// <param name="rowIndex">Row index which is being edited.</param>
        /// <param name="deviceBinding">IDeviceBinding to update.</param>
        private void UpdateDeviceBinding(int rowIndex, IDeviceBinding deviceBinding)
        {
            // Empty binding got replaced with a real data; changes need to be saved.
            if (deviceBinding != null)
            {
                // Saving needs an object to modify from the editor. Without one, the row falls
                // back to the stored content so the grid does not show unsaved values.
                IMetaObject metaObject = this.GetCurrentEditor().GetObjectToModify();

                if (metaObject != null)
                {
                    deviceBinding.SetDeviceBinding(metaObject);
                    this._deviceAdapter.SaveDevice(deviceBinding);
                    // After saving, the row is rewritten from the binding, so values the binding
                    // normalized appear in the grid.
                    this.UpdateRow(rowIndex, deviceBinding);
                }
                else
                {
                    // Revert to original content since no check out was completed.
                    this.RestoreRow(rowIndex);
                }
            }
        }

        /// <summary>
        /// Updates the all the cells in a given row to mtach the device binding property value.
        /// </summary>
        /// <param name="rowIndex">The rowindex to update.</param>
        /// <param name="deviceBinding">The device binding to bind the data from to the row view.</param>
        private void UpdateRow(int rowIndex, IDeviceBinding deviceBinding)
        {
            if (deviceBinding == null)
            {
                return;
            }

            for (int i = 0; i < this._deviceDataTable.Columns.Count; i++)
            {
                DeviceDataColumn column = this._deviceDataTable.Columns[i] as DeviceDataColumn;
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(deviceBinding.GetType())[column.ColumnName];

                object value = descriptor.GetValue(deviceBinding);
                bool readOnly = column.ReadOnly;
                // Writing a cell value goes through to the bound DataRow, and DataColumn.ReadOnly
                // rejects changes to existing rows. The flag is cleared around the write and set
                // back to the saved value afterwards.
                column.ReadOnly = readOnly ? false : readOnly; // Ugly hack.

                // Tag lists are stored in the table as one string with a line per entry. A null
                // list becomes an empty string.
                if (descriptor.PropertyType.FullName == typeof(IEnumerable<string>).FullName)
                {
                    IEnumerable<string> propertyValueEnum = value as IEnumerable<string>;
                    value = propertyValueEnum != null ? string.Join(Environment.NewLine.ToString(), propertyValueEnum.ToArray()) : string.Empty;
                }

                this.Rows[rowIndex].Cells[i].Value = value;
                column.ReadOnly = readOnly ? true : readOnly; // Ugly hack.
            }

            // The row is marked so that its error text is recomputed on the next
            // CellErrorTextNeeded.
            this._rowIndexChanged.Mark(rowIndex);
        }

        /// <summary>
        /// Returns the device binding based on the given row.
        /// </summary>
        /// <param name="rowIndex">Input row index.</param>
        /// <param name="dataTableRowIndex">True to enter specific index for table. -1 is to keep rowIndex value as dataTableIndex</param>
        /// <param name="isSuspendReload">True to prevent performing Reload.</param>
        /// <param name="pastedRow">Row to paste to DeviceBinding if not null.</param>
        /// <returns>IDeviceBinding based on input row.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "This seems to be a false positive on SA1126 when using the typeof keyword on a type which accepts a generic parameter.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possiible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1612:ElementParameterDocumentationMustMatchElementParameters", Justification = "TODO: Fix and remove this when possible.")]
        private IDeviceBinding GetDeviceBinding(int rowIndex, int dataTableRowIndex = -1, bool isSuspendReload = false, DataRow pastedRow = null)
        {
            // Check if there is at least one empty row.
            IDeviceBinding deviceBinding = GetEmptyCopyDeviceBinding(this._deviceBinding);
            // The last grid row is the new-row placeholder while adding is allowed, and it has no
            // binding. An index past the rows also gives null. Callers treat null as "nothing to
            // save".
            if (this.AllowUserToAddRows && rowIndex >= this.Rows.Count - 1)
            {
                return null;
            }
            else if (rowIndex >= Rows.Count)
            {
                return null;
            }

            if (deviceBinding != null)
            {
                IPropertyReload reload = deviceBinding as IPropertyReload;
                if (isSuspendReload && reload != null)
                {
                    reload.SuspendReload();
                }

                for (int i = 0; i < this._deviceDataTable.Columns.Count; i++)
                {
                    DeviceDataColumn column = this._deviceDataTable.Columns[i] as DeviceDataColumn;
                    PropertyDescriptor descriptor = TypeDescriptor.GetProperties(deviceBinding.GetType())[column.ColumnName];
                    // EditedFormattedValue is read so that text still being typed in the cell is
                    // included, not only the committed value.
                    object gridValue = this.Rows[rowIndex].Cells[i].EditedFormattedValue;
                    if (pastedRow != null)
                    {
                        gridValue = pastedRow.ItemArray[i];
                    }

                    PropertyDescription propertyDescriptionValueType = this._deviceAdapter.GetPropertyDescription(this._deviceBinding.GetType(), column.ColumnName);

                    // Convert Names to Values before casting values.
                    if (propertyDescriptionValueType != null && propertyDescriptionValueType.IsEnumerationType)
                    {
                        foreach (IEnumerationValue enumeration in propertyDescriptionValueType.EnumerationValues)
                        {
                            if (enumeration.VisibleName.Equals(gridValue))
                            {
                                gridValue = enumeration.GetType().GetProperty("Value").GetValue(enumeration, null);
                                break;
                            }
                        }
                    }

                    // In case of an IDeviceIndexed interface, set the corresponding index.
                    IDeviceIndexed indexedDevice = deviceBinding as IDeviceIndexed;
                    if (indexedDevice != null)
                    {
                        // For indexed devices the index must be the data-table position. After
                        // sorting, grid row N may show table row M. When -1 is passed, the grid
                        // index is used as is.
                        indexedDevice.Index = (dataTableRowIndex != -1 ? dataTableRowIndex : rowIndex);
                    }

                    object parsedValue = null;
                    bool isParsed = false;
                    if (column.PropertyType == typeof(IEnumerable<string>))
                    {
                        string stringValue = gridValue as string;
                        if (stringValue != null)
                        {
                            parsedValue = Trim((stringValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries)));
                        }
                        else
                        {
                            parsedValue = Enumerable.Empty<string>();
                        }

                        isParsed = true;
                    }
                    else
                    {
                        isParsed = TryParse(column.PropertyType, gridValue, out parsedValue);
                    }

                    // A value that fails to parse falls back to the description's default when
                    // that parses, otherwise to the type default from GetDefault. Every column
                    // therefore receives some value.
                    if (!isParsed)
                    {
                        object defaultValue = null;
                        object parsed = null;
                        bool isDefaultValueInsert = false;
                        if (propertyDescriptionValueType != null)
                        {
                            defaultValue = propertyDescriptionValueType.DefaultValue;
                            isDefaultValueInsert = TryParse(column.PropertyType, defaultValue, out parsed);
                        }

                        parsedValue = !isDefaultValueInsert ? GetDefault(column.PropertyType) : parsed;
                    }

                    descriptor.SetValue(deviceBinding, parsedValue);
                }

                // Reload is resumed only when it was suspended above, keeping the two calls
                // paired.
                if (isSuspendReload && reload != null)
                {
                    reload.ResumeReload();
                }
            }

            return deviceBinding;
        }

        /// <summary>
        /// Method to verify if more parameters can be added to the current device.
        /// </summary>
        private void CheckParameterCount()
        {
            // Parameter count limits only affect adding rows, so the add permission is
            // recalculated.
            this.UpdateAllowUserToAddRows();
        }

        /// <summary>
        /// Changes the UI indicator to allow to add a row.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        private void UpdateAllowUserToAddRows()
        {
            // MaxCount 0 means no limit. When adding is allowed, the placeholder row is not
            // counted. For example, MaxCount 8 with 8 data rows plus the placeholder gives 9 rows,
            // and 8 >= 8 stops further adding.
            bool IsReachMaxRows()
            {
                long maxCountParameter = this.GetMaxCountParameter();

                // when AllowUserToAddRows is true, an empty line is always displayed.
                // In this case count -1
                int totalRows = this.AllowUserToAddRows ? this.Rows.Count - 1 : this.Rows.Count;
                // totalRows reflects the permission currently in force, so the result depends on
                // AllowUserToAddRows before it is reassigned on line 1646.
                return this.Rows != null && totalRows >= maxCountParameter && maxCountParameter != 0;
            }

            // Adding rows needs all four conditions: the setup flag, not read-only, not online and
            // below MaxCount.
            this.AllowUserToAddRows = this._allowUserToAddRows && !this._isReadonly && !this._isOnline && !IsReachMaxRows();
        }

        /// <summary>
        /// Changes the UI indicator to allow to delete a row.
        /// </summary>
        private void UpdateAllowUserToDeleteRows()
        {
            this.AllowUserToDeleteRows = this._allowUserToDeleteRows && !this._isReadonly && !this._isOnline;
        }

        /// <summary>
        /// Gets the maximum number of device parameters.
        /// </summary>
        /// <returns>The maximum number of device parameters.</returns>
        private long GetMaxCountParameter()
        {
            if (this._deviceAdapter != null)
            {
                // The maximum comes from the binding type's parameter list header. 0 means no
                // header was found, and callers treat 0 as unlimited.
                CodeBase.DeviceBinding.ParameterBinding.ParametersListHeader header = this._deviceAdapter.GetParametersListHeader(this._deviceBinding.GetType());

                if (header != null)
                {
                    return header.MaxCount;
                }
            }

            return 0;
        }

        /// <summary>
        /// Method called when a new row is added to update whether more rows may be added.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void OnUserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            this.CheckParameterCount();
        }

        /// <summary>
        /// Method called when changes have been done on cell(s).
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">object containing event data.</param>
        private void OnCellErrorTextNeeded(object sender, DataGridViewCellErrorTextNeededEventArgs e)
        {
            int gridRowIndex = e.RowIndex;
            // Error text is rebuilt only for rows marked as changed. Unmark clears the flag at the
            // same time, so repeated paint requests for one row do not rebuild the device binding
            // each time.
            if (this._rowIndexChanged.Unmark(gridRowIndex))
            {
                // Reload is suspended so that building the binding to compute error text does not
                // trigger the binding's own reload logic.
                IDeviceBinding deviceBinding = this.GetDeviceBinding(gridRowIndex, dataTableRowIndex: -1, isSuspendReload: true);
                if (deviceBinding != null)
                {
                    UpdateErrorText.Instance.AddDeviceBinding(e.RowIndex, deviceBinding, this._deviceAdapter, this._deviceDataTable, this._projectHandle, this._objectGuid);
                }
            }
        }

        /// <summary>
        /// Gets the DataTable row index to match the grid row index.
        /// </summary>
        /// <param name="rowIndex">The grid row index.</param>
        /// <returns>The matched DataTable row index.</returns>
        private int GetDataTableRowIndex(int rowIndex)
        {
            // The placeholder row has no DataRowView and yields -1.
            DataRowView dataRowView = this.Rows[rowIndex].DataBoundItem as DataRowView;
            int dataTableRowIndex = -1;
            if (dataRowView != null)
            {
                DataRow dataRow = dataRowView.Row;
                if (dataRow != null)
                {
                    dataTableRowIndex = this._deviceDataTable.Rows.IndexOf(dataRow);
                }
            }

            return dataTableRowIndex;
        }

        /// <summary>
        /// Gets the grid row index to match the DataTable row index.
        /// </summary>
        /// <param name="rowIndex">The DataTable row index.</param>
        /// <returns>The matched grid row index.</returns>
        private int GetGridRowIndex(int rowIndex)
        {
            // This is a linear search over the grid rows that maps a table index to the row
            // showing it. When no row matches, the table index itself is returned.
            foreach (DataGridViewRow row in this.Rows)
            {
                DataRowView dataRowView = row.DataBoundItem as DataRowView;
                if (dataRowView != null)
                {
                    DataRow dataRow = dataRowView.Row;
                    if (this._deviceDataTable.Rows.IndexOf(dataRow) == rowIndex)
                    {
                        return row.Index;
                    }
                }
            }

            ////Unable to find the grid row index.
            ////Must be the same as the DataTable row index.
            return rowIndex;
        }

        /// <summary>
        /// Represents information about the changes in the row's index for a <see cref="DataGridView"/> and its data table.
        /// </summary>
        private class RowIndexChanged
        {
            /// <summary>
            /// An index indicates that the row has not been marked.
            /// </summary>
            private const int NoMaxRowMarked = -1;

            /// <summary>
            /// The collection to record whether the rows' index has been changed or not.
            /// </summary>
            private bool[] _rows = new bool[1];

            /// <summary>
            /// The maximum marked row index.
            /// </summary>
            private int _maxRowMarked = -1;

            /// <summary>
            /// Marks the row's index as changed.
            /// </summary>
            /// <param name="rowIndex">The row index that has been changed.</param>
            public void Mark(int rowIndex)
            {
                this.EnsureRowsSize(rowIndex);
                this._rows[rowIndex] = true;

                // Marking an index above the cached maximum resets that maximum to NoMaxRowMarked.
                // The next MarkAllRows therefore walks again from row 0 instead of trusting a
                // stale upper bound.
                if (rowIndex > this._maxRowMarked)
                {
                    this._maxRowMarked = NoMaxRowMarked;
                }
            }

            /// <summary>
            /// Marks all the rows by the max row index.
            /// </summary>
            /// <param name="lastRowIndex">The last row index.</param>
            public void MarkAllRows(int lastRowIndex)
            {
                if (lastRowIndex > this._maxRowMarked)
                {
                    // Marking runs from the highest row marked so far, or from 0 when none is
                    // recorded, up to lastRowIndex inclusive. For example, with _maxRowMarked at
                    // -1 and lastRowIndex 4, rows 0 to 4 are marked. Mark resets _maxRowMarked to
                    // -1 along the way, and line 1798 then records 4. A second call with 4 or less
                    // does nothing until Mark or Unmark resets the cached maximum.
                    for (int i = Math.Max(this._maxRowMarked, 0); i <= lastRowIndex; i++)
                    {
                        this.Mark(i);
                    }

                    this._maxRowMarked = lastRowIndex;
                }
            }

            /// <summary>
            /// Unmarks the row's index.
            /// </summary>
            /// <param name="rowIndex">The row index to unmark.</param>
            /// <returns>The value indicates whether the row's index has been changed.</returns>
            public bool Unmark(int rowIndex)
            {
                // Indexes beyond the array were never marked, so they report false without growing
                // the array.
                if (rowIndex < this._rows.Length)
                {
                    bool isChanged = this._rows[rowIndex];
                    this._rows[rowIndex] = false;
                    // Any unmark also forgets the cached maximum, so a later MarkAllRows re-marks
                    // every row, including the one just cleared.
                    this._maxRowMarked = NoMaxRowMarked;

                    return isChanged;
                }

                return false;
            }

            /// <summary>
            /// Unmarks all the rows' change state.
            /// </summary>
            /// <param name="match">The predicate to balance whether the row index needed to be unmarked or not.</param>
            public void UnmarkAll(Predicate<int> match)
            {
                for (int i = 0; i < this._rows.Length; i++)
                {
                    if (match(i))
                    {
                        this.Unmark(i);
                    }
                }
            }

            /// <summary>
            /// Ensures the inner row index collection, enough to mark the row with the row index.
            /// </summary>
            /// <param name="rowIndex">The row index which may be marked late.</param>
            private void EnsureRowsSize(int rowIndex)
            {
                // The array grows by doubling until it can hold rowIndex. For example, length 1
                // and rowIndex 5 give lengthNeeded 6, and the length goes 2, 4, 8. Existing flags
                // are copied across, and new slots start false.
                int lengthNeeded = rowIndex + 1;
                if (lengthNeeded > this._rows.Length)
                {
                    int length = this._rows.Length * 2;
                    while (length < lengthNeeded)
                    {
                        length *= 2;
                    }

                    bool[] newRows = new bool[length];
                    Array.Copy(this._rows, newRows, this._rows.Length);
                    this._rows = newRows;
                }
            }
        }

        /// <summary>As above, with an adapter the device adapter factory made.</summary>
        public void Setup(global::DeviceBinding.IDeviceAdapter deviceAdapter, int projectHandle, Guid objectGuid, bool isReadonly = false, bool allowUserToAddRows = true, bool allowUserToDeleteRows = true)
        {
            this.Setup((DeviceAdapter)deviceAdapter, projectHandle, objectGuid, isReadonly, allowUserToAddRows, allowUserToDeleteRows);
        }
    }
}
