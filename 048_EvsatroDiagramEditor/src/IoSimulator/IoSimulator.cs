/*
 * Builds a WinForms panel that shows and drives the mapped I/O points of the active online
 * application. SetIoSimulator groups the stored mappings by module and adds, per module, a
 * collapsible header and a grid: LED cells for digital points, and text cells plus a track bar
 * (inputs) or progress bar (outputs) for analog points. Each row gets an online watch whose
 * Changed events are posted to the UI thread and written into the row through MappingInfo, found
 * via the static mappingsLocation dictionary. User edits go back through WriteVariable, and track
 * bar moves are queued and flushed on Application.Idle. The _isUpdatingValues and
 * _isPreparingValue flags keep device updates and writes from echoing into each other.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Evsatro.DiagramEditor.IoSimulator
{
    public class IoSimulator : UserControl
    {
        /// <summary>
        /// Captured in the constructor, so the control must be created on the UI thread; watch
        /// callbacks are posted through it to touch the grids.
        /// </summary>
        readonly SynchronizationContext _syncContext;
        /// <summary>
        /// Handle of the project the panel was built for, or -1 when the active project has no
        /// matching PLC device; passed to the raw-value conversion on writes.
        /// </summary>
        int projectHandle;
        /// <summary>
        /// Set in SetIoSimulator before any watch is created, because CreateWatch resolves
        /// expressions against this application.
        /// </summary>
        Guid applicationGuid = Guid.Empty;
        /// <summary>
        /// True while device values, or a stored track bar value, are being pushed into controls;
        /// while set, track bar changes are not queued and WriteVariable does nothing, so displayed
        /// values are not written back.
        /// </summary>
        bool _isUpdatingValues;
        /// <summary>
        /// True while a value is being prepared on a watch; UpdateValues ignores Changed events
        /// during that window.
        /// </summary>
        bool _isPreparingValue;
        /// <summary>
        /// Chosen from the target's byte-order setting in SetIoSimulator and used for every raw
        /// conversion in both directions.
        /// </summary>
        ByteOrder byteOrder;
        IOnlineApplication13 onlineApp;

        System.ComponentModel.IContainer components;
        TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Track bars whose value the user changed, filled by OnTrackBarValueChanged and drained on
        /// idle; guarded by a lock on itself.
        /// </summary>
        readonly List<TrackBar> _trackBarStack = new List<TrackBar>();

        public IoSimulator()
        {
            // Runs first so tableLayoutPanel1 exists before the Resize handler below can call
            // RelocateBarControls.
            InitializeComponent();

            Resize += (s, e) => RelocateBarControls();
            _syncContext = SynchronizationContext.Current;

            // These subscriptions rebuild the panel after a download and empty it on logout;
            // Dispose removes them again.
            AP.Deps.OnlineMgr.AfterApplicationDownload2 += OnAfterApplicationDownload2;
            AP.Deps.OnlineMgr.AfterApplicationLogout += OnAfterApplicationLogout;

            // Idle is a static event, so this handler keeps the control reachable until Dispose
            // unsubscribes it.
            System.Windows.Forms.Application.Idle += OnApplicationIdle;
        }

        /// <summary>
        /// Static, so it is shared by every IoSimulator instance; keys are the watch expression
        /// text, and Add throws if two rows produce the same expression.
        /// </summary>
        static Dictionary<string, MappingInfo> mappingsLocation = new Dictionary<string, MappingInfo>();

        /// <summary>
        /// Pauses every registered watch, whichever instance registered it; rows without a watch
        /// are skipped.
        /// </summary>
        public static void SuspendAllMonitoring()
        {
            foreach(var mInfo in mappingsLocation.Values)
            {
                mInfo.OnlineVarRef?.SuspendMonitoring();
            }
        }

        /// <summary>
        /// Counterpart of SuspendAllMonitoring, resuming every registered watch.
        /// </summary>
        public static void ResumeAllMonitoring()
        {
            foreach (var mInfo in mappingsLocation.Values)
            {
                mInfo.OnlineVarRef?.ResumeMonitoring();
            }
        }

        /// <summary>
        /// Flushes the queued track bar changes once the message loop is idle, so a drag that fires
        /// many ValueChanged events produces writes only for the bars that moved, each with its
        /// current value.
        /// </summary>
        void OnApplicationIdle(object sender, EventArgs e) // to respond to user
        {
            if (IsDisposed || Disposing)
            {
                return;
            }

            List<TrackBar> trackBarList = null;
            lock (_trackBarStack)
            {
                if (_trackBarStack.Count == 0)
                {
                    return;
                }

                // Copy and clear under the lock, so the writes below run without holding it and
                // new changes can be queued meanwhile.
                trackBarList = _trackBarStack.ToList();
                _trackBarStack.Clear();
            }

            // Each pass takes the last entry and removes all its copies, so each bar is written
            // once. For a queue of [A, B, A], A is written first, then B.
            while (trackBarList.Count > 0)
            {
                var trackBar = trackBarList.LastOrDefault();
                trackBarList.RemoveAll(t => t == trackBar);

                WriteVariable(trackBar.Name, trackBar.Value);
            }
        }

        /// <summary>
        /// Handler for each watch's Changed event; it can be raised off the UI thread, so the row
        /// update is posted to the captured context.
        /// </summary>
        void UpdateValues(IOnlineVarRef onlineVarRef)
        {
            if (onlineVarRef == null || _isPreparingValue)
            {
                return;
            }

            // Inside the posted callback the control may already be disposed, which the first
            // check covers.
            _syncContext.Post(state =>
            {
                if (Disposing || IsDisposed)
                {
                    return;
                }

                // This re-posts rather than waiting, so the update runs on a later pass of the
                // message loop once the current one has finished.
                if (_isUpdatingValues)
                {
                    // try again in background again
                    UpdateValues(onlineVarRef);
                    return;
                }

                try
                {
                    _isUpdatingValues = true;

                    var expression = onlineVarRef.Expression.ToString();
                    // Only watches with a good state and a registered row are shown; a watch from
                    // a cleared panel finds no entry and is ignored.
                    if (onlineVarRef.State == VarRefState.Ok && mappingsLocation.TryGetValue(expression, out var mappingInfo))
                    {
                        mappingInfo.UpdateRowValues(onlineVarRef, applicationGuid, byteOrder);
                    }
                }
                finally
                {
                    _isUpdatingValues = false;
                }
            }, state: null);
        }

        /// <summary>
        /// Grid column whose cells draw a square LED for a Boolean value; used for the value column
        /// of digital grids.
        /// </summary>
        class DataGridViewLedColumn : DataGridViewColumn
        {
            public DataGridViewLedColumn()
            {
                this.CellTemplate = new DataGridViewLedCell();
            }
        }

        /// <summary>
        /// Display-only Boolean cell: it has no editing control, and toggling is handled by
        /// OnLedCellClick writing to the device rather than by editing the cell.
        /// </summary>
        class DataGridViewLedCell : DataGridViewCell, IDataGridViewEditingCell
        {
            public DataGridViewLedCell() { }

            public override Type EditType
            {
                get { return null; }      // Cell is not editable.
            }

            public override Type ValueType
            {
                get { return typeof(Boolean); }
                // The setter only validates; the type stays Boolean whatever is assigned.
                set
                {
                    if (value == null)
                        throw new ArgumentNullException("value");
                    if (value != typeof(Boolean))    // This cell only stores Boolean value type.
                        throw new ArgumentException("ValueType must be " + typeof(Boolean).FullName + " type.");
                }
            }

            /// <summary>
            /// Casts Value directly, so the cell must already hold a bool; rows are added with
            /// false for this reason.
            /// </summary>
            public bool LedState
            {
                get { return (bool)this.Value; }
                set { this.Value = value; }
            }

            public object EditingCellFormattedValue
            {
                get
                {
                    return LedState.ToString();
                }
                set
                {
                    // Round-trips through ToString, so both bool values and the strings
                    // "True"/"False" (any case) are accepted.
                    if (bool.TryParse(value.ToString(), out var b))
                        this.LedState = b;
                    else
                        throw new ArgumentException("The value must be a boolean value.");
                }
            }

            public bool EditingCellValueChanged
            {
                get;
                set;
            }

            public object GetEditingCellFormattedValue(DataGridViewDataErrorContexts context)
            {
                return this.EditingCellFormattedValue;
            }

            public void PrepareEditingCellForEdit(bool selectAll)
            {
                // No preparation needs to be done.
            }

            protected override void Paint(Graphics graphics,
                Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                DataGridViewElementStates elementState, object value,
                object formattedValue, string errorText,
                DataGridViewCellStyle cellStyle,
                DataGridViewAdvancedBorderStyle advancedBorderStyle,
                DataGridViewPaintParts paintParts)
            {
                // Paint the base content
                using (var backColorBrush = new SolidBrush(cellStyle.BackColor))
                {
                    graphics.FillRectangle(backColorBrush, cellBounds);
                }
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

                // Draw the current led state
                var ledBounds = new Rectangle(2, 4, 13, 13);
                // The LED is a 13×13 square placed 2 px right and 4 px down from the cell's
                // top-left corner.
                ledBounds.Offset(cellBounds.Location);

                if ((bool)value)
                {
                    graphics.FillRectangle(Brushes.Green, ledBounds);
                    graphics.DrawRectangle(Pens.DarkGreen, ledBounds);
                }
                else
                {
                    graphics.FillRectangle(Brushes.LightGray, ledBounds);
                    graphics.DrawRectangle(Pens.DarkGray, ledBounds);
                }
            }
        }

        /// <summary>
        /// Binds one mapping to its watch and its grid row; stored in the Tag of the row's first
        /// cell and in mappingsLocation.
        /// </summary>
        class MappingInfo
        {
            public MappingInfo(IoSimulatorMapping ioMapping, IOnlineVarRef5 onlineVarRef, DataGridView dataGridView, int rowIndex)
            {
                IoMapping = ioMapping;
                OnlineVarRef = onlineVarRef;
                DataGridView = dataGridView;
                RowIndex = rowIndex;
                // The mapping's type text is parsed once here and reused for every raw conversion
                // of incoming values.
                Type = IoSimulatorHelper.ParseType(ioMapping.Type);
            }

            public IoSimulatorMapping IoMapping { get; private set; }

            public IOnlineVarRef5 OnlineVarRef { get; private set; }

            public IType Type { get; private set; }

            public DataGridView DataGridView { get; private set; }

            public int RowIndex { get; private set; }

            public DataGridViewRow Row
            {
                // Looked up on each access, so it relies on rows never being removed or reordered
                // while the panel exists.
                get { return DataGridView.Rows[RowIndex]; }
            }

            /// <summary>
            /// Read and cleared by WriteVariable, which writes it as a follow-up value when it is
            /// set.
            /// </summary>
            public object NextValue { get; set; }

            /// <summary>
            /// Last value shown from the device, used to skip repaints when a Changed event carries
            /// the same value.
            /// </summary>
            public object LastValue { get; set; }

            /// <summary>
            /// Updates the row only when the watch is good and its value differs from LastValue;
            /// digital values go straight to the LED, analog ones are converted from raw to an int
            /// first.
            /// </summary>
            public void UpdateRowValues(IOnlineVarRef onlineVarRef, Guid applicationGuid, ByteOrder byteOrder)
            {
                if (onlineVarRef.State != VarRefState.Ok || object.Equals(LastValue, onlineVarRef.Value))
                {
                    return;
                }

                LastValue = onlineVarRef.Value;
                if (IoMapping.IsDigital)
                {
                    UpdateDigitalValues((bool)onlineVarRef.Value);
                    return;
                }

                // If the raw value cannot be converted, LastValue has already been updated but the
                // row keeps its old contents.
                if (AP.Deps.LanguageModelMgr.CanConvertRaw(onlineVarRef.RawValue, Type, applicationGuid, byteOrder))
                {
                    var value = Convert.ToInt32(AP.Deps.LanguageModelMgr.ConvertRaw(onlineVarRef.RawValue, Type, applicationGuid, byteOrder));
                    UpdateAnalogValues(value);
                }
            }

            /// <summary>
            /// Guards against analog rows because column 1 of an analog grid holds text, not the
            /// LED.
            /// </summary>
            public void UpdateDigitalValues(bool value)
            {
                if (!IoMapping.IsDigital)
                {
                    throw new InvalidOperationException("The mapping for '" + IoMapping.Address + "' is not digital.");
                }

                Row.Cells[1].Value = value;
            }

            /// <summary>
            /// Writes an analog raw value into the text cells and moves the row's bar. Column
            /// layout is: name, an optional unit column, then two value columns, so the last two
            /// are addressed from the end.
            /// </summary>
            public void UpdateAnalogValues(int value)
            {
                if (IoMapping.IsDigital)
                {
                    throw new InvalidOperationException("The mapping for '" + IoMapping.Address + "' is not analog.");
                }

                var row = Row;
                var cellCount = row.Cells.Count;
                var hasUnit = !string.IsNullOrWhiteSpace(IoMapping.Unit);
                // The value is scaled from the engineering range to the mapping's min/max range
                // for the unit display only; the cells and bars receive the unscaled value.
                var scaledValue = IoSimulatorHelper.ScaleValue(value, IoMapping.EngineeringMinValue, IoMapping.EngineeringMaxValue, IoMapping.MinValue, IoMapping.MaxValue);

                // When the grid has no unit column, column 1 is the first value column, so this
                // empty text is overwritten two lines below. With a unit, 1234.56 and "V" show as
                // "1,234.6 V" in an en-US UI culture.
                row.Cells[1].Value = hasUnit
                    ? string.Format(CultureInfo.CurrentUICulture, "{0:#,##0.0} {1}", scaledValue, IoMapping.Unit)
                    : string.Empty;
                row.Cells[cellCount - 2].Value = value;
                row.Cells[cellCount - 1].Value = value;

                var dataGridView = DataGridView;
                // Input rows carry a track bar; the value is clamped into its range because
                // setting TrackBar.Value outside Minimum..Maximum throws.
                if (GetControlBar(dataGridView, RowIndex) is TrackBar trackBar)
                {
                    var trackValue = Math.Max(trackBar.Minimum, Math.Min(trackBar.Maximum, value));
                    // While the user holds the mouse on the bar, a device value would fight the
                    // drag, so it is parked in Tag and applied by OnTrackBarMouseCaptureChanged.
                    if (trackBar.Capture)
                    {
                        // Applied when the mouse capture is released.
                        trackBar.Tag = trackValue;
                        return;
                    }

                    trackBar.Value = trackValue;
                    return;
                }

                if (GetControlBar(dataGridView, RowIndex) is ProgressBar progressBar)
                {
                    // Mirrors the range set up in AddAnalogIO: for an engineering range of
                    // -100..100 the bar runs 0..200, so -50 is shown as 50.
                    var shiftedValue = IoMapping.EngineeringMinValue <= 0 ? value + Math.Abs(IoMapping.EngineeringMinValue) : value;
                    progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, shiftedValue));
                }
            }
        }

        /// <summary>
        /// Lays each track bar or progress bar over the last column's cell of its row. Only rows
        /// with at least three cells are visited, which leaves digital grids alone; called after
        /// building analog grids and on every resize.
        /// </summary>
        public void RelocateBarControls()
        {
            var groupCells = tableLayoutPanel1.Controls.OfType<DataGridView>();
            foreach (var g in groupCells)
            {
                var colIndex = g.ColumnCount - 1;
                foreach (var cell in g.Rows.Cast<DataGridViewRow>())
                {
                    if (cell.Cells.Count >= 3)
                    {
                        var bar = GetControlBar(g, cell.Index);
                        if (bar is TrackBar || bar is ProgressBar)
                        {
                            var location = g.GetCellDisplayRectangle(colIndex, cell.Index, true);
                            bar.Location = location.Location;
                            // One pixel smaller so the grid lines around the cell stay visible.
                            bar.Size = location.Size - new Size(1, 1);
                        }
                    }
                }
            }
        }

        [Obsolete("MULTI-TARGET.")]
        public void SetIoSimulator()
        {
            // Clears the previous panel and releases its watches before rebuilding, so calling
            // this repeatedly does not stack sections.
            ClearIoSimulator();
            AddIoMappingsToStore.SetStoreIoMappings();

            var project = AP.Deps.Engine.Projects.PrimaryProject;
            // Without the expected PLC device in the primary project no sections are built and the
            // state below is reset.
            if (CoDeSysDeviceHelper.HasNextoPlcDevice(project))
            {
                projectHandle = project.Handle;
                onlineApp = AP.Deps.OnlineMgr.GetApplication(project.ActiveApplication) as IOnlineApplication13;
                // Must be set before the local functions below run, because CreateWatch resolves
                // each address against this application.
                applicationGuid = AP.Deps.OnlineMgr.GetApplication(project.ActiveApplication).ApplicationGuid;

                var nextoDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);
                var targetSettings = AP.Deps.TargetSettingsManager.Settings.GetTargetSettingsById(nextoDevice.DeviceIdentification);

                var motorolaByteOrder = AP.TargetSettingsProvider.GetSetting(@"codegenerator\Motorola Byte Order").GetBoolValue(targetSettings);
                // Incoming and outgoing raw values are converted with this byte order for the
                // whole panel.
                byteOrder = motorolaByteOrder ? ByteOrder.MotorolaWord : ByteOrder.IntelWord;

                // Adds one layout row holding the collapse button in column 0 and the module label
                // in column 1. Tab indexes follow the control count, so button, label and the grid
                // added next are consecutive in tab order, which Button_Click relies on to find
                // the grid.
                int AddHeader(string labelText)
                {
                    // -----------------
                    // Add plus/minus button for header.
                    // -----------------
                    var tabIndex = tableLayoutPanel1.Controls.Count;

                    var headerButton = new Button();
                    headerButton.AutoSize = true;
                    headerButton.Dock = DockStyle.Fill;
                    headerButton.Margin = new Padding(0);
                    headerButton.TabIndex = tabIndex++;
                    headerButton.Text = "-";
                    headerButton.TextAlign = ContentAlignment.MiddleCenter;
                    headerButton.Click += Button_Click;

                    // -----------------
                    // Add header;
                    // -----------------
                    var label = new Label();
                    label.AutoSize = true;
                    label.Dock = DockStyle.Fill;
                    label.Margin = new Padding(0);
                    label.TabIndex = tabIndex++;
                    label.Text = labelText;
                    label.TextAlign = ContentAlignment.MiddleLeft;

                    // -----------------
                    // Add button and label to section group
                    // -----------------
                    tableLayoutPanel1.RowCount++;
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 21F));
                    tableLayoutPanel1.Controls.Add(headerButton, 0, tableLayoutPanel1.RowCount - 1);
                    tableLayoutPanel1.Controls.Add(label, 1, tableLayoutPanel1.RowCount - 1);

                    return tabIndex;
                }

                // Adds a grid in column 1 of a new auto-sized layout row. Column 0 holds the
                // read-only row caption; value columns are added by the caller, and the grid name
                // is the module or device name.
                DataGridView AddDataGrid(string moduleName)
                {
                    var tabIndex = tableLayoutPanel1.Controls.Count;

                    // -----------------
                    // Add data grid view.
                    // -----------------
                    var dataGridViewForIO = new DataGridView
                    {
                        AllowUserToAddRows = false,
                        AllowUserToResizeRows = false,
                        AutoSize = true,
                        AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                        BackgroundColor = System.Drawing.SystemColors.Control,
                        BorderStyle = BorderStyle.None,
                        ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
                        ColumnHeadersVisible = false,
                        Columns = { { "mapping", string.Empty } },
                        DefaultCellStyle = { SelectionBackColor = SystemColors.Window, SelectionForeColor = SystemColors.ControlText },
                        Dock = DockStyle.Fill,
                        EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
                        Location = new Point(24, 24),
                        MaximumSize = new Size(800, 1000),
                        Name = moduleName,
                        RowHeadersVisible = false,
                        ScrollBars = ScrollBars.None,
                        TabIndex = tabIndex++
                    };

                    dataGridViewForIO.KeyDown += DataGridView_KeyDown;
                    // Validation handlers apply only to the raw value column of rows with a track
                    // bar; IsRawValueColumn and GetControlBar filter out everything else.
                    dataGridViewForIO.CellValidating += OnRawValueCellValidating;
                    dataGridViewForIO.CellValidated += OnRawValueCellValidated;
                    dataGridViewForIO.Columns[0].MinimumWidth = 200;
                    dataGridViewForIO.Columns[0].ReadOnly = true;
                    dataGridViewForIO.Columns[0].Selected = false;

                    // -----------------
                    // Add data grid view to parent table layout
                    // -----------------
                    tableLayoutPanel1.RowCount++;
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    tableLayoutPanel1.Controls.Add(dataGridViewForIO, 1, tableLayoutPanel1.RowCount - 1);

                    return dataGridViewForIO;
                }

                // local function
                int AddMappingInfo(IoSimulatorMapping ioSimMapping, DataGridView dataGridView, object[] values)
                {
                    // -----------------
                    // Add row for mapping info
                    // -----------------
                    var expression = ioSimMapping.Address;
                    // The row is added even when no watch could be created; such a row is not
                    // registered, so it is never updated and writes to it are dropped.
                    var watch = CreateWatch(expression);
                    var rowIndex = dataGridView.Rows.Add(values);
                    var mappingInfo = new MappingInfo(ioSimMapping, watch, dataGridView, rowIndex);

                    if (watch != null)
                    {
                        watch.Changed += UpdateValues;
                        // The key is the watch's expression text, while track bars look rows up by
                        // address, so those writes reach a row only when the two strings match.
                        mappingsLocation.Add(watch.Expression.ToString(), mappingInfo);
                    }

                    // The Tag of the first cell is how the cell, key and validation handlers find
                    // the row's mapping.
                    dataGridView[0, rowIndex].Tag = mappingInfo;
                    return rowIndex;
                }

                // local function
                void AddDigiatlIO(DataGridView dataGridView, IList<IoSimulatorMapping> digitalMappings)
                {
                    // Rows for digital points: caption plus an LED starting off.
                    foreach (var ism in digitalMappings)
                    {
                        var variable = string.IsNullOrWhiteSpace(ism.Variable) ? string.Empty : " - " + ism.Variable;
                        var mappingName = ism.Channel + " (" + ism.Address + ") " + variable;

                        var rowIndex = AddMappingInfo(ism, dataGridView, new object[] { mappingName, false });
                        // Output LEDs are read-only, so OnLedCellClick ignores them and only
                        // inputs can be toggled.
                        dataGridView[1, rowIndex].ReadOnly = !ism.IsInput;
                        ((MappingInfo)dataGridView[0, rowIndex].Tag).UpdateDigitalValues(false);
                    }
                }

                // local function
                void AddAnalogIO(DataGridView dataGridView, IList<IoSimulatorMapping> analogMappings)
                {
                    // Lets OnCellBeginEdit refuse edits on output rows of this grid.
                    dataGridView.CellBeginEdit += OnCellBeginEdit;

                    // The unit column is added to the whole grid if any mapping has a unit; rows
                    // without one show empty text there.
                    var anyMappings = analogMappings.Any(m => !string.IsNullOrWhiteSpace(m.Unit));
                    if (anyMappings)
                    {
                        // "Eng. Val." column
                        var textBoxColumn = new DataGridViewTextBoxColumn
                        {
                            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                            DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleRight },
                            MinimumWidth = 40,
                            ReadOnly = true,
                            Width = 60
                        };

                        dataGridView.Columns.Add(textBoxColumn);
                    }

                    // "Raw Val." column
                    var firstColumn = new DataGridViewTextBoxColumn
                    {
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                        DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleRight },
                        MinimumWidth = 40,
                        ReadOnly = false,
                        ValueType = typeof(Int32),
                        Width = 60
                    };
                    dataGridView.Columns.Add(firstColumn);

                    // "Eng. Val." column
                    var lastColumn = new DataGridViewTextBoxColumn
                    {
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                        DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleRight },
                        MinimumWidth = 100,
                        ReadOnly = false,
                        Width = 100
                    };
                    dataGridView.Columns.Add(lastColumn);

                    // -----------------
                    // Add mapping info
                    // -----------------
                    foreach (var ism in analogMappings)
                    {
                        var variable = string.IsNullOrWhiteSpace(ism.Variable) ? string.Empty : " - " + ism.Variable;
                        var mappingName = ism.Channel + " (" + ism.Address + ") " + variable;

                        var values  = anyMappings
                            ? new[] { mappingName, "0 " + ism.Unit, "0", "0" }
                            : new[] { mappingName, "0", "0" };

                        // The bar for each row must be added to the grid's Controls right after
                        // its row, so that GetControlBar finds row i's bar at index i + 2; both
                        // branches keep that order.
                        var rowIndex = 0; // Next rowIndex

                        if (ism.IsInput)
                        {
                            var trackBar = new TrackBar();
                            rowIndex = AddMappingInfo(ism, dataGridView, values);
                            trackBar.Name = ism.Address;
                            // The track bar works in the engineering range, and the validation and
                            // keyboard handlers take their limits from it.
                            trackBar.Minimum = ism.EngineeringMinValue;
                            trackBar.Maximum = ism.EngineeringMaxValue;
                            trackBar.AutoSize = false;
                            trackBar.ValueChanged += OnTrackBarValueChanged;
                            trackBar.PreviewKeyDown += TrackBar_PreviewKeyDown;
                            trackBar.MouseCaptureChanged += OnTrackBarMouseCaptureChanged;
                            trackBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
                            trackBar.TickStyle = TickStyle.None;

                            dataGridView.Controls.Add(trackBar);
                        }
                        else
                        {
                            rowIndex = AddMappingInfo(ism, dataGridView, values);

                            var progressBar = new ProgressBar();
                            progressBar.AutoSize = false;
                            // A progress bar cannot start below zero, so a range starting at or
                            // below zero is shifted up by its absolute minimum; UpdateAnalogValues
                            // applies the same shift.
                            if (ism.EngineeringMinValue <= 0)
                            {
                                progressBar.Minimum = 0;
                                progressBar.Maximum = ism.EngineeringMaxValue + Math.Abs(ism.EngineeringMinValue);
                            }
                            else
                            {
                                progressBar.Minimum = ism.EngineeringMinValue;
                                progressBar.Maximum = ism.EngineeringMaxValue;
                            }

                            dataGridView.Controls.Add(progressBar);
                        }

                        var info = (MappingInfo)dataGridView[0, rowIndex].Tag;
                        // Shows an initial value of 0 clamped into the engineering range; for a
                        // range of 4..20 the row starts at 4.
                        info.UpdateAnalogValues(Math.Max(ism.EngineeringMinValue, Math.Min(ism.EngineeringMaxValue, 0)));
                    }

                    // Bars are only positioned once all rows exist, since the cell rectangles
                    // depend on the finished grid layout.
                    RelocateBarControls();
                }

                // Groups all stored mappings by module object, keeping the module's names and
                // description from the first mapping of each group.
                var mappingData =
                    from mapping in ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreIoSimulatorMapping>().GetAllMappings()
                    group mapping by mapping.ModuleObjectGuid into g
                    let maps = g.ToArray()
                    let map = maps.FirstOrDefault()
                    where map != null
                    let module = new { Name = map.ModuleObjectName, DeviceName = map.ModuleName, Description = map.ModuleDescription, ObjectGuid = map.ModuleObjectGuid }
                    select new { Module = module, Mappings = maps };

                foreach (var entry in mappingData)
                {
                    var module = entry.Module;
                    var mappings = entry.Mappings;

                    var digitalMappings = mappings.Where(m => m.IsDigital).ToArray();
                    var analogMappings = mappings.Where(m => !m.IsDigital).ToArray();

                    // The same header text is used for a module's digital and analog sections when
                    // it has both.
                    var headerText = module.Name + "(" + module.DeviceName + ")" + " : " + module.Description;

                    if (digitalMappings.Length > 0)
                    {
                        AddHeader(headerText);

                        var dataGridViewForDigitalIO = AddDataGrid(module.Name);

                        var colValue1 = new DataGridViewLedColumn
                        {
                            MinimumWidth = 60,
                            ReadOnly = false,
                            DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleLeft }
                        };

                        dataGridViewForDigitalIO.Columns.Add(colValue1);
                        dataGridViewForDigitalIO.CellClick += OnLedCellClick;
                        // Entering a cell starts editing at once.
                        dataGridViewForDigitalIO.EditMode = DataGridViewEditMode.EditOnEnter;

                        AddDigiatlIO(dataGridViewForDigitalIO, digitalMappings);
                    }

                    if (analogMappings.Length > 0)
                    {
                        AddHeader(headerText);

                        var dataGridViewForAnalogIO = AddDataGrid(module.DeviceName);

                        AddAnalogIO(dataGridViewForAnalogIO, analogMappings);
                    }
                }
            }
            else
            {
                projectHandle = -1;
                onlineApp = null;
                applicationGuid = Guid.Empty;
            }
        }

        /// <summary>
        /// Analog output rows are display-only, so any edit on them is cancelled; digital rows and
        /// inputs pass through.
        /// </summary>
        void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (sender is DataGridView dataGridView)
            {
                if (dataGridView[0, e.RowIndex].Tag is MappingInfo info && !info.IoMapping.IsDigital)
                {
                    if (!info.IoMapping.IsInput)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// After logout the panel is emptied and its watches released.
        /// </summary>
        void OnAfterApplicationLogout(object sender, OnlineEventArgs e)
        {
            ClearIoSimulator();
        }

        /// <summary>
        /// A fresh download may change the mappings, so the whole panel is rebuilt.
        /// </summary>
        void OnAfterApplicationDownload2(object sender, EventArgs e)
        {
            SetIoSimulator();
        }

        /// <summary>
        /// Removes all sections and layout rows, then releases and forgets every watch. Because
        /// mappingsLocation is static, this covers watches registered by any instance.
        /// </summary>
        void ClearIoSimulator()
        {
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel1.RowStyles.Clear();
            tableLayoutPanel1.RowCount = 0;

            foreach (var info in mappingsLocation.Values)
            {
                info.OnlineVarRef?.Release();
            }

            mappingsLocation.Clear();
        }

        /// <summary>
        /// When the mouse is released, applies the device value parked in Tag during the drag. The
        /// flag stops that assignment from being queued as a user change and written back.
        /// </summary>
        void OnTrackBarMouseCaptureChanged(object sender, EventArgs e)
        {
            if (sender is TrackBar trackBar && !trackBar.Capture)
            {
                if (trackBar.Tag is int storedValue)
                {
                    try
                    {
                        _isUpdatingValues = true;

                        // When a trackbar is clicked at a position, it moves incorrectly. 
                        // The value is changed while Value property is overwritten. (Go figure)
                        trackBar.Value = storedValue;
                        trackBar.Tag = null;
                    }
                    finally
                    {
                        _isUpdatingValues = false;
                    }
                }
            }
        }

        /// <summary>
        /// Lets plain Left/Right keys on a focused track bar move it by the same step as from the
        /// grid.
        /// </summary>
        void TrackBar_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            IncrementTrackBarValueByKeyboard(sender as TrackBar, e.Modifiers, e.KeyCode);
        }

        /// <summary>
        /// While exactly one cell of a row with a track bar is selected, Left/Right move that bar;
        /// marking the event handled keeps the grid from also moving the current cell.
        /// </summary>
        void DataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            var dataGridView = sender as DataGridView;

            // local function
            TrackBar GetTrackBar(DataGridViewSelectedCellCollection selectedCells)
            {
                if (selectedCells.Count == 1)
                {
                    var rowIndex = selectedCells[0].RowIndex;
                    return GetControlBar(dataGridView, rowIndex) as TrackBar;
                }

                return null;
            };

            if (dataGridView != null)
            {
                var trackBar = GetTrackBar(dataGridView.SelectedCells);
                e.Handled |= IncrementTrackBarValueByKeyboard(trackBar, e.Modifiers, e.KeyCode);
            }
        }

        /// <summary>
        /// Moves the bar one step and returns true for plain Left or Right; any modifier, another
        /// key, a missing bar or an update in progress returns false. Setting Value queues the bar,
        /// so the write happens on idle.
        /// </summary>
        bool IncrementTrackBarValueByKeyboard(TrackBar trackBar, Keys modifiers, Keys keyCode)
        {
            // local function.
            int GetDirection()
            {
                if (modifiers != Keys.None)
                    return 0;

                switch (keyCode)
                {
                    case Keys.Left:
                        return -1;

                    case Keys.Right:
                        return +1;
                }

                return 0;
            };

            if (_isUpdatingValues)
            {
                return false;
            }

            var direction = GetDirection();
            if (direction != 0 && trackBar != null)
            {
                //Set the steps to 1/20 of the range, and use Math.Floor to get an int (then it may be larger than 1).
                var smallStep = (int)Math.Floor((double)(trackBar.Maximum - trackBar.Minimum) / 20);
                trackBar.Value = Math.Max(trackBar.Minimum, Math.Min(trackBar.Maximum, trackBar.Value + direction * smallStep));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clicking an input LED writes the opposite of its current state; the cell itself changes
        /// only when the watch reports the new value.
        /// </summary>
        void OnLedCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (sender is DataGridView dataGridView)
            {
                if (dataGridView[e.ColumnIndex, e.RowIndex] is DataGridViewLedCell cell && !cell.ReadOnly)
                {
                    if (dataGridView[0, e.RowIndex].Tag is MappingInfo info)
                    {
                        WriteVariable(info, !cell.LedState);
                    }
                }
            }
        }

        /// <summary>
        /// Only user changes are queued; changes made while device values are applied are skipped
        /// by the flag.
        /// </summary>
        void OnTrackBarValueChanged(object sender, EventArgs e)
        {
            if (!_isUpdatingValues && sender is TrackBar trackBar)
            {
                lock (_trackBarStack)
                {
                    _trackBarStack.Add(trackBar);
                }
            }
        }

        /// <summary>
        /// Looks a row up by expression, as used for track bars named after their address; unknown
        /// names are ignored.
        /// </summary>
        void WriteVariable(string expression, object value)
        {
            if (mappingsLocation.TryGetValue(expression, out var mappingInfo))
            {
                WriteVariable(mappingInfo, value);
            }
        }

        /// <summary>
        /// Returns null when the expression cannot be resolved or the watch cannot be created,
        /// since any exception is swallowed; callers treat null as no live link.
        /// </summary>
        IOnlineVarRef5 CreateWatch(string expression)
        {
            IOnlineVarRef5 watch = null;
            try
            {
                // 解析表达式创建 IOnlineVarRef5 全局变量的控制代码
                IVarRef varRef = AP.Deps.LanguageModelMgr.GetVarReference(applicationGuid, expression);

                // Variable manager.  
                watch = (IOnlineVarRef5)AP.Deps.OnlineMgr.CreateWatch(varRef);
            }
            catch
            {
            }

            return watch;
        }

        /// <summary>
        /// Prepares the value on the watch and writes it when logged in, then repeats for any
        /// NextValue so each pending value is written once. Ints are converted to raw data for the
        /// target; other values, such as LED bools, are set as prepared values directly.
        /// </summary>
        void WriteVariable(MappingInfo mappingInfo, object value)
        {
            var onlineVarRef = mappingInfo.OnlineVarRef;
            if (onlineVarRef == null || _isUpdatingValues || _isPreparingValue)
            {
                return;
            }

            var nextValue = value;
            do
            {
                try
                {
                    // Marks the preparation so a Changed event raised meanwhile is ignored by
                    // UpdateValues.
                    _isPreparingValue = true;
                    if (nextValue is int intValue)
                    {
                        onlineVarRef.SetPreparedRawValue(IoSimulatorHelper.ConverToRaw(projectHandle, applicationGuid, onlineVarRef, byteOrder, intValue));
                    }
                    else
                    {
                        onlineVarRef.PreparedValue = nextValue;
                    }
                }
                finally
                {
                    _isPreparingValue = false;
                }

                // When not logged in the value stays prepared on the watch but is not sent.
                if (onlineApp != null && onlineApp.IsLoggedIn)
                {
                    onlineApp.WriteVariables(new IOnlineVarRef[] { onlineVarRef });
                }

                nextValue = mappingInfo.NextValue;
                mappingInfo.NextValue = null;
            }
            while (nextValue != null);
        }

        /// <summary>
        /// Gets whether or not the current cell is in the second-last column.
        /// </summary>
        /// <param name="dataGridView">DataGridView.</param>
        /// <param name="columnIndex">Column index of current cell.</param>
        /// <returns>True, if the current cell is in the second-last column.</returns>
        static bool IsRawValueColumn(DataGridView dataGridView, int columnIndex)
        {
            if (dataGridView == null)
            {
                return false;
            }

            var colCount = dataGridView.Columns.Count;
            if (colCount > 2 && colCount - 2 == columnIndex)
            {
                // DataGridViewTextBoxColumn.
                // Eng. Val.(colCount - 1), Raw Val.(colCount - 2)
                return true;
            }

            return false;
        }

        /// <summary>
        /// Relies on bars being added in row order, so row i's bar sits at Controls index i + 2;
        /// grids without bars return null here.
        /// </summary>
        static Control GetControlBar(DataGridView dataGridView, int rowIndex)
        {
            var index = rowIndex + 2; // the first two controls are the grid's own scroll bars
            if (index >= dataGridView.Controls.Count)
            {
                // DataGridView has no control bar.
                return null;
            }

            return dataGridView.Controls[index];
        }

        /// <summary>
        /// After the raw value of an input row passes validation, sends it to the device through
        /// the row's track bar name.
        /// </summary>
        void OnRawValueCellValidated(object sender, DataGridViewCellEventArgs e)
        {
            var dataGridView = sender as DataGridView;
            if (IsRawValueColumn(dataGridView, e.ColumnIndex) &&
                GetControlBar(dataGridView, e.RowIndex) is TrackBar trackBar &&
                int.TryParse(dataGridView.CurrentCell.FormattedValue.ToString(), out var result))
            {
                WriteVariable(trackBar.Name, result);
            }
        }

        /// <summary>
        /// Rejects raw values on input rows that are not integers or fall outside the track bar's
        /// range; for a range of 0..100, typing 150 shows an error and keeps the editor open.
        /// </summary>
        void OnRawValueCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.Cancel)
            {
                return;
            }

            var dataGridView = sender as DataGridView;
            if (IsRawValueColumn(dataGridView, e.ColumnIndex) &&
                GetControlBar(dataGridView, e.RowIndex) is TrackBar trackBar)
            {
                if (int.TryParse(e.FormattedValue.ToString(), out var result))
                {
                    // Range check.
                    if (result < trackBar.Minimum || result > trackBar.Maximum)
                    {
                        AP.Deps.Engine.MessageService.Error(string.Format(CultureInfo.InvariantCulture, 
                            CodeBase.Strings.DeviceDataGrid_OutOfRange, e.FormattedValue, trackBar.Minimum, trackBar.Maximum));

                        // Sets this property to true When a cell is being validated and the value entered by the user is not valid.
                        e.Cancel = true;

                        return;
                    }
                }
                else
                {
                    AP.Deps.Engine.MessageService.Error(string.Format(CultureInfo.InvariantCulture, 
                        CodeBase.Strings.DeviceDataGrid_DataType, e.FormattedValue, typeof(Int32)));

                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Collapses or expands a module section by toggling the grid that follows the header label
        /// in tab order, and flips the button between "-" and "+".
        /// </summary>
        void Button_Click(object sender, EventArgs e)
        {
            if (sender is Button clickedButton)
            {
                var label = tableLayoutPanel1.GetNextControl(clickedButton, forward: true);

                if (tableLayoutPanel1.GetNextControl(label, forward: true) is Control sectionControl)
                {
                    sectionControl.Visible = !sectionControl.Visible;
                    clickedButton.Text = sectionControl.Visible ? "-" : "+";
                }
            }
        }

        /// <summary>
        /// Unsubscribes the online manager and Idle handlers so they no longer keep this control
        /// alive or call into it after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                AP.Deps.OnlineMgr.AfterApplicationDownload2 -= OnAfterApplicationDownload2;
                AP.Deps.OnlineMgr.AfterApplicationLogout -= OnAfterApplicationLogout;
                System.Windows.Forms.Application.Idle -= OnApplicationIdle;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the two-column layout: a 21 px column for the collapse buttons and a second
        /// column for labels and grids; rows are added at runtime by SetIoSimulator.
        /// </summary>
        void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoScroll = true;
            tableLayoutPanel1.AutoScrollMinSize = new Size(315, 200);
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 21F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.TabIndex = 0;
            // 
            // IoSimulator
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            AutoSize = true;
            Controls.Add(tableLayoutPanel1);
            Name = "IoSimulator";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
