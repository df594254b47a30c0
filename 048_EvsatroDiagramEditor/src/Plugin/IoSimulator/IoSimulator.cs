/*
 * Shows the IO channels of the project's PLC modules while online, so the user can simulate inputs
 * and watch outputs. After each application download the table is rebuilt. For each module there
 * is a collapse button with a title, followed by a grid of digital channels (LED cells), analog
 * channels (value columns plus a TrackBar for inputs or a ProgressBar for outputs laid over the
 * last column), or both. Each row keeps a MappingInfo in its first cell's Tag, and a static
 * dictionary keyed by watch expression routes monitoring callbacks back to rows, which are updated
 * on the UI thread through the captured SynchronizationContext. User edits from LED clicks,
 * raw-value cells and track bars go through WriteVariable, with track bar moves batched until the
 * application is idle. The two flags stop values pushed into controls from being written straight
 * back to the PLC.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.DeviceObject;
using CodeBase;
using Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.IoSimulator
{
    /// <summary>
    /// The control owns no model of its own: the grids, the bar controls and the static mapping
    /// dictionary together hold all state, and SetIoSimulator and ClearIoSimulator rebuild or drop
    /// it as a whole.
    /// </summary>
    public class IoSimulator : UserControl
    {
        /// <summary>
        /// Captured in the constructor, so the control must be created on the UI thread for
        /// UpdateValues to reach the grids there.
        /// </summary>
        readonly SynchronizationContext _syncContext;
        /// <summary>
        /// Set to -1 when the project has no matching PLC device; otherwise passed to the raw-value
        /// conversion in WriteVariable.
        /// </summary>
        int projectHandle = 0;
        /// <summary>
        /// Application whose variables are resolved and watched; Guid.Empty when no matching device
        /// was found.
        /// </summary>
        Guid applicationGuid = Guid.Empty;
        /// <summary>
        /// True while code is pushing values into controls; track bar, keyboard and write handlers
        /// return early while it is set, so a value coming from the PLC is not written back.
        /// </summary>
        private bool _isUpdatingValues;
        /// <summary>
        /// True while WriteVariable sets a prepared value; UpdateValues ignores Changed
        /// notifications during that time.
        /// </summary>
        private bool _isPreparingValue;
        /// <summary>
        /// Byte order of the target read in SetIoSimulator, used for both raw conversions in and
        /// out.
        /// </summary>
        private ByteOrder byteOrder;
        /// <summary>
        /// Null when there is no device or the application does not implement IOnlineApplication13;
        /// WriteVariable then prepares values but sends nothing.
        /// </summary>
        private IOnlineApplication13 onlineApp;
        /// <summary>
        /// Track bars whose value changed, filled by OnTrackBarValueChanged and drained by
        /// OnApplicationIdle; every access takes a lock on the list itself.
        /// </summary>
        List<TrackBar> _trackBarStack = new List<TrackBar>();
        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;

        // mapping info per monitored expression
        private static Dictionary<string, MappingInfo> mappingsLocation = new Dictionary<string, MappingInfo>();

        /// <summary>
        /// Subscribes to the online manager's download and logout events and to Application.Idle;
        /// Dispose removes exactly these three subscriptions.
        /// </summary>
        public IoSimulator()
        {
            InitializeComponent();

            // Bars are child controls placed over cells, not cell content, so their bounds must be
            // recomputed whenever the grids change size.
            Resize += (s, e) => RelocateBarControls();
            _syncContext = SynchronizationContext.Current;

            // download notification -> update IO-Simulator
            AP.OnlineMgr.AfterApplicationDownload2 += OnAfterApplicationDownload;

            // when we log out of a project, clear the simulator table
            AP.OnlineMgr.AfterApplicationLogout += OnAfterApplicationLogout;

            // Queued track bar writes are sent from here, once per idle pass rather than on every
            // tick of a drag.
            Application.Idle += OnApplicationIdle;
        }
        
        /// <summary>
        /// Works on the static dictionary, so it affects the mappings of every instance; entries
        /// are only ever added with a non-null watch.
        /// </summary>
        public static void SuspendAllMonitoring()
        {
            foreach (var mapping in mappingsLocation.Values)
            {
                mapping.OnlineVarRef?.SuspendMonitoring();
            }
        }

        /// <summary>
        /// Counterpart of SuspendAllMonitoring over the same shared dictionary.
        /// </summary>
        public static void ResumeAllMonitoring()
        {
            foreach (var mapping in mappingsLocation.Values)
            {
                mapping.OnlineVarRef?.ResumeMonitoring();
            }
        }

        /// <summary>
        /// Writes at most one value per queued track bar, using its value at idle time.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // Application.Idle is a static event and can still fire after disposal has begun, so
            // nothing is done then.
            if (IsDisposed || Disposing)
            {
                return;
            }

            List<TrackBar> trackBarStack = null;
            // Takes a snapshot and empties the shared queue under the lock, so handlers can keep
            // queueing while the writes below run outside the lock.
            lock(_trackBarStack)
            {
                if (_trackBarStack.Count == 0) return;

                trackBarStack = _trackBarStack.ToList();
                _trackBarStack.Clear();
            }

            // Takes the most recently queued bar, removes every copy of it, and writes its current
            // Value. For example, a queue [A, B, A] writes A and then B, one write each.
            while(trackBarStack.Count > 0)
            {
                var tb = trackBarStack.LastOrDefault();

                trackBarStack.RemoveAll(t => t == tb);
                // The bar's Name is the mapping address. The write happens only when that text
                // equals a dictionary key (the watch expression text), and the int value takes the
                // raw-value path.
                WriteVariable(tb.Name, tb.Value);
            }
        }

        /// <summary>
        /// Handler for each watch's Changed event; the row update is posted to the captured context
        /// instead of running on the caller's thread.
        /// </summary>
        private void UpdateValues(IOnlineVarRef onlineVarRef)
        {
            // Changes caused by our own prepared-value assignment in WriteVariable are not
            // reflected back into the row.
            if (onlineVarRef == null || _isPreparingValue)
            {
                return;
            }

            // Post queues the delegate asynchronously, so the control may be disposed before it
            // runs; that case is checked inside.
            _syncContext.Post(state =>
            {
                if (Disposing || IsDisposed)
                {
                    return;
                }

                // If another update is already in progress, the update is posted again instead of
                // dropped, so the latest value still reaches the row later.
                if (_isUpdatingValues)
                {
                    UpdateValues(onlineVarRef);
                    return;
                }

                try
                {
                    _isUpdatingValues = true;

                    var var = onlineVarRef.Expression.ToString();
                    // Rows are found by the expression text used as the key in AddMappingInfo;
                    // only valid watches update a row.
                    if (onlineVarRef.State == VarRefState.Valid && mappingsLocation.TryGetValue(var, out var mappingInfo))
                    {
                        mappingInfo.UpdateRowValues(onlineVarRef, applicationGuid, byteOrder);
                    }
                }
                finally
                {
                    _isUpdatingValues = false;
                }
            }, null);
        }

        /// <summary>
        /// Lays each bar over the last column's cell of its row, keeping the bars aligned after
        /// resizing or rebuilding.
        /// </summary>
        public void RelocateBarControls()
        {
            var gridViews = tableLayoutPanel1.Controls.OfType<DataGridView>();
            foreach (var gridView in gridViews)
            {
                int lastCell = gridView.ColumnCount - 1;
                var rows = gridView.Rows.Cast<DataGridViewRow>();
                foreach (var row in rows)
                {
                    // Digital rows have two cells (text and LED) and no bar; analog rows have
                    // three or four.
                    if (row.Cells.Count < 3)
                    {
                        continue;
                    }

                    var bar = GetControlBar(gridView, row.Index);
                    if (bar is TrackBar || bar is ProgressBar)
                    {
                        // The rectangle is shrunk by one pixel in each direction so the cell's
                        // grid lines stay visible around the bar.
                        Rectangle displayRect = gridView.GetCellDisplayRectangle(lastCell, row.Index, true);
                        bar.Location = displayRect.Location;
                        bar.Size = displayRect.Size - new Size(1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole simulator from the IO mapping store; called after every application
        /// download.
        /// </summary>
        public void SetIoSimulator()
        {
            // Clearing first releases the old watches and empties the shared dictionary; otherwise
            // the Add in AddMappingInfo would hit keys already present.
            ClearIoSimulator();
            AddIoMappingsToStore.SetStoreIoMappings();
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            // Only a project with the PLC device recognised by the helper gets any content;
            // otherwise the fields are reset and the table stays empty.
            if (CoDeSysDeviceHelper.HasNextoPlcDevice(project))
            {
                projectHandle = project.Handle;
                onlineApp = SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication) as IOnlineApplication13;
                applicationGuid = SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication).ApplicationGuid;

                IDeviceObject device = CoDeSysDeviceHelper.GetNextoPlcDevice( projectHandle, false);

                ITargetSettings targetSettings = AP.TargetSettingsManager.Settings.GetTargetSettingsById(device.DeviceIdentification); 

                // The target's Motorola byte order setting picks big-endian conversion; when it is
                // false, Intel (little-endian) is used.
                bool motorolaByteOrder = AP.TargetSettingsProvider.GetSetting("codegenerator\\Motorola Byte Order").GetBoolValue(targetSettings);
                byteOrder = motorolaByteOrder ? ByteOrder.Motorola : ByteOrder.Intel;

                // Groups the stored mappings by module object GUID and takes each module's name,
                // device name and description from the first mapping in its group, giving one
                // (module, mappings) pair per module.
                var ioSimulatorData = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreIoSimulatorMapping>().GetAllMappings()
                    .GroupBy(mapping => mapping.ModuleObjectGuid)
                    .Select(g => (moduleInfo: g, maps: g.ToArray()))
                    .Select(a => (a, map: a.maps.FirstOrDefault()))
                    .Where(a => a.map != null)
                    .Select(a => (a, module: (Name: a.map.ModuleObjectName, 
                                               DeviceName: a.map.ModuleName, 
                                               Description: a.map.ModuleDescription, 
                                               Guid: a.map.ModuleObjectGuid)))
                    .Select(a => (a.module, a.a.a.maps));
                

                // add a header and a data grid view to the layout panel for the digital and analog channels of each module
                foreach ((var module, IoSimulatorMapping[] mappings) in ioSimulatorData)
                {
                    // A module with both kinds of channel gets two header rows, one above each
                    // grid.
                    var digitalMappings = mappings.Where(m => m.IsDigital).ToArray();
                    var analogMappings = mappings.Where(m => !m.IsDigital).ToArray();
                    // Title text such as "Name(DeviceName) : Description".
                    string ioModule = module.Name + "(" + module.DeviceName + ")" + " : " + module.Description;

                    if (digitalMappings.Length > 0)
                    {
                        AddHeader(ioModule);
                        // The digital grid is named after the module object name, whereas the
                        // analog grid below is named after the device name.
                        DataGridView ioModuleDataGridView = AddDataGrid(module.Name);
                        
                        // The LED column is column 1. It is left editable here, and each output
                        // row is then made read-only individually.
                        DataGridViewLedColumn colStatus = new DataGridViewLedColumn() { MinimumWidth = 60, ReadOnly = false };
                        colStatus.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        ioModuleDataGridView.Columns.Add(colStatus);
                        // A click toggles the LED's channel by writing the inverted state.
                        ioModuleDataGridView.CellClick += OnLedCellClick;
                        // Overrides the EditOnKeystrokeOrF2 mode set in AddDataGrid, so LED cells
                        // enter edit mode as soon as they are selected.
                        ioModuleDataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
                        
                        // add mapping info per row
                        foreach (var mapping in digitalMappings)
                        {
                            var variableText = String.IsNullOrWhiteSpace(mapping.Variable) ? String.Empty : " - " + mapping.Variable;
                            // Row text such as "Channel (Address)  - Variable"; the variable part
                            // is left out when the mapping has none.
                            var inputText = mapping.Channel + " (" + mapping.Address + ") " + variableText;
                            var rowIndex = AddMappingInfo(mapping, ioModuleDataGridView, new object[] { inputText, false });
                            // Output LEDs become read-only, and OnLedCellClick does not write
                            // read-only cells.
                            ioModuleDataGridView[1, rowIndex].ReadOnly = !mapping.IsInput;
                            ((MappingInfo)ioModuleDataGridView[0, rowIndex].Tag).UpdateDigitalValues(false);
                        }
                    }

                    if(analogMappings.Length > 0)
                    {
                        AddHeader(ioModule);
                        DataGridView ioModuleDataGridView = AddDataGrid(module.DeviceName);
                        // Cancels editing for analog output rows, whose values come only from the
                        // PLC.
                        ioModuleDataGridView.CellBeginEdit += OnCellBeginEdit;
                        // The engineering-value column exists only when at least one channel has a
                        // unit. Columns are then [text, (real), raw, bar], so the raw column is
                        // always count-2 and the bar column count-1, which IsRawValueColumn and
                        // UpdateAnalogValues rely on.
                        bool hasUnit = analogMappings.Any(m => !String.IsNullOrWhiteSpace(m.Unit));
                        if (hasUnit)
                        {
                            var colRealValue = new DataGridViewTextBoxColumn() { AutoSizeMode = DataGridViewAutoSizeColumnMode.None, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleRight }, MinimumWidth = 40, ReadOnly = true, Width = 60 };
                            ioModuleDataGridView.Columns.Add(colRealValue);
                        }
                        // The editable raw-value column; typed as int, and its input is checked by
                        // OnRawValueCellValidating.
                        var colRawValue = new DataGridViewTextBoxColumn() { AutoSizeMode = DataGridViewAutoSizeColumnMode.None, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleRight }, MinimumWidth = 40, ReadOnly = false, Width = 60, ValueType = typeof(int) };
                        ioModuleDataGridView.Columns.Add(colRawValue);
                        // This column's cell is covered by the TrackBar or ProgressBar placed over
                        // it.
                        var colBar = new DataGridViewTextBoxColumn() { AutoSizeMode = DataGridViewAutoSizeColumnMode.None, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleRight }, MinimumWidth = 100, ReadOnly = false, Width = 100 };
                        ioModuleDataGridView.Columns.Add(colBar);

                        // add mapping info per row
                        foreach (var mapping in analogMappings)
                        {
                            var variableText = String.IsNullOrWhiteSpace(mapping.Variable) ? String.Empty : " - " + mapping.Variable;
                            var inputText = mapping.Channel + " (" + mapping.Address + ") " + variableText;
                            // Initial texts are all zero; the real value comes later from
                            // UpdateAnalogValues.
                            string[] cells = hasUnit ? new[] { inputText, "0 " + mapping.Unit, "0", "0" } : new[] { inputText, "0", "0" };

                            // Placeholder only: every branch below replaces it with the index
                            // returned by AddMappingInfo. Each row's initial value is then 0
                            // clamped into the engineering range (4..20 gives 4, -10..10 gives 0).
                            int rowIndex = cells.Length;
                            // Inputs get a draggable TrackBar that drives writes; outputs get a
                            // ProgressBar that only shows values.
                            if (mapping.IsInput)
                            {
                                var bar = new TrackBar();
                                // Each bar is added to the grid's Controls right after its row.
                                // Bars therefore sit in row order, which is what GetControlBar's
                                // rowIndex + 2 lookup depends on.
                                rowIndex = AddMappingInfo(mapping, ioModuleDataGridView, cells, bar);
                                // The address is the key later used by OnApplicationIdle and
                                // OnRawValueCellValidated to find the mapping.
                                bar.Name = mapping.Address;
                                bar.Minimum = mapping.EngineeringMinValue;
                                bar.Maximum = mapping.EngineeringMaxValue;
                                bar.AutoSize = false;
                                // Value changes are queued for the idle write, arrow keys step the
                                // value, and releasing the mouse applies any value that arrived
                                // during a drag.
                                bar.ValueChanged += OnTrackBarValueChanged;
                                bar.PreviewKeyDown += TrackBar_PreviewKeyDown;
                                bar.MouseCaptureChanged += OnTrackBarMouseCaptureChanged;
                                bar.BackColor = SystemColors.ControlLightLight;
                                bar.TickStyle = TickStyle.None;
                                ioModuleDataGridView.Controls.Add(bar);
                            }
                            else
                            {
                                rowIndex = AddMappingInfo(mapping, ioModuleDataGridView, cells);
                                var bar = new ProgressBar() { AutoSize = false };
                                // A ProgressBar cannot show negative values, so a range with min
                                // <= 0 is shifted up by |min|. For example, -100..100 becomes
                                // 0..200, and UpdateAnalogValues adds the same offset.
                                if (mapping.EngineeringMinValue <= 0)
                                {
                                    bar.Minimum = 0;
                                    bar.Maximum = mapping.EngineeringMaxValue + Math.Abs(mapping.EngineeringMinValue);
                                }
                                else
                                {
                                    bar.Minimum = mapping.EngineeringMinValue;
                                    bar.Maximum = mapping.EngineeringMaxValue;
                                }
                                ioModuleDataGridView.Controls.Add(bar);
                            }
                            ((MappingInfo)ioModuleDataGridView[0, rowIndex].Tag).UpdateAnalogValues(Math.Max(mapping.EngineeringMinValue, Math.Min(mapping.EngineeringMaxValue, 0)));
                        }
                        // Run once all of the module's rows exist, so every bar gets its cell's
                        // bounds.
                        RelocateBarControls();
                    }
                }
            }
            else
            {
                // No device: the handle, application and GUID are reset, so later writes and
                // lookups do nothing useful.
                projectHandle = -1;
                onlineApp = null;
                applicationGuid = Guid.Empty;
            }

            // add a header to the layout panel
            int AddHeader(string labelText)
            {
                // Running control count, used for tab indexes. Tab order button, label, grid is
                // what Button_Click follows with GetNextControl; the return value is not used.
                int controlIndex = tableLayoutPanel1.Controls.Count;
                // "-" marks an expanded section; Button_Click switches it to "+" when the grid is
                // hidden.
                Button button = new Button() { AutoSize = true, Dock = DockStyle.Fill, Margin = new Padding(0), TabIndex = controlIndex++, Text = "-", TextAlign = ContentAlignment.MiddleCenter };
                button.Click += Button_Click;
                Label label = new Label() { AutoSize = true, Dock = DockStyle.Fill, Margin = new Padding(0), TabIndex = controlIndex++, Text = labelText, TextAlign = ContentAlignment.MiddleLeft };

                // Adds one fixed 21-pixel row with the button in column 0 and the title label in
                // column 1.
                tableLayoutPanel1.RowCount++;
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 21F));
                tableLayoutPanel1.Controls.Add(button, 0, tableLayoutPanel1.RowCount - 1);
                tableLayoutPanel1.Controls.Add(label, 1, tableLayoutPanel1.RowCount - 1);
                return controlIndex;
            }

            // add a data grid view to the layout panel
            DataGridView AddDataGrid(string moduleName)
            {
                // Equal to the control count after the header, so the grid's TabIndex comes right
                // after the label's.
                int controlIndex = tableLayoutPanel1.Controls.Count;
                // Scroll bars are turned off so the grid grows with its rows (up to MaximumSize),
                // and the outer panel scrolls instead.
                DataGridView ioModuleDataGridView = new DataGridView()
                {
                    AllowUserToAddRows = false
                , AllowUserToResizeRows = false
                , AutoSize = true
                , AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
                , BackgroundColor = SystemColors.Control
                , BorderStyle = BorderStyle.None
                , ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize
                , ColumnHeadersVisible = false
                , DefaultCellStyle = { SelectionBackColor = SystemColors.Window, SelectionForeColor = SystemColors.ControlText }
                , Dock = DockStyle.Fill
                , EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2
                , Location = new Point(24, 24)
                , MaximumSize = new Size(800, 1000)
                , Name = moduleName
                , RowHeadersVisible = false
                , ScrollBars = ScrollBars.None // remove standard scroll bar
                , TabIndex = controlIndex++ };
                // Every grid gets keyboard stepping and raw-value validation, even digital grids
                // where IsRawValueColumn is never true.
                ioModuleDataGridView.KeyDown += DataGridView_KeyDown;
                ioModuleDataGridView.CellValidating += OnRawValueCellValidating;
                ioModuleDataGridView.CellValidated += OnRawValueCellValidated;

                // Column 0 holds the channel text and the MappingInfo in its Tag; it is read-only.
                ioModuleDataGridView.Columns.Add("mapping", string.Empty);
                ioModuleDataGridView.Columns[0].MinimumWidth = 200;
                ioModuleDataGridView.Columns[0].ReadOnly = true;
                ioModuleDataGridView.Columns[0].Selected = false;

                // The grid goes in column 1 of a new auto-sized row, below its header.
                tableLayoutPanel1.RowCount++;
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                tableLayoutPanel1.Controls.Add(ioModuleDataGridView, 1, tableLayoutPanel1.RowCount - 1);
                return ioModuleDataGridView;
            }

            // add MappingInfo object as Tag to the first cell
            int AddMappingInfo(IoSimulatorMapping ioSimMapping, DataGridView dataGridView, object[] values, Control controlBar = null)
            {
                // The mapping address is the expression to watch.
                string expression = ioSimMapping.Address;
                var onlineVarRef = FetchOnlineVarRef(expression);
                // The row is added even if no watch could be created; such a row has a MappingInfo
                // but is never updated or written.
                int rowIndex = dataGridView.Rows.Add(values);
                var mappingInfo = new MappingInfo(ioSimMapping, onlineVarRef, dataGridView, rowIndex);
                if (onlineVarRef != null)
                {
                    // Registered under the watch's expression text. Dictionary.Add throws if two
                    // mappings produce the same expression.
                    onlineVarRef.Changed += UpdateValues;
                    mappingsLocation.Add(onlineVarRef.Expression.ToString(), mappingInfo);
                }
                dataGridView[0, rowIndex].Tag = mappingInfo;
                return rowIndex;
            }
        }

        // disable editing cell when it is readonly
        void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Cancels editing only for analog outputs. Digital cells and analog inputs stay
            // editable.
            var dataGridView = sender as DataGridView;
            var firstCell = dataGridView?[0, e.RowIndex];
            var mappingInfo = firstCell?.Tag as MappingInfo;
            if (mappingInfo != null)
            {
                if ((mappingInfo.IoMapping.IsDigital || mappingInfo.IoMapping.IsInput) == false)
                {
                    e.Cancel = true;
                }
            }
        }

        // when we log out of a project, clear the simulator table
        private void OnAfterApplicationLogout(object sender, OnlineEventArgs e)
            => ClearIoSimulator();

        // download notification -> update IO-Simulator
        private void OnAfterApplicationDownload(object sender, EventArgs e)
            => SetIoSimulator();

        // when we log out remove all the previous controls
        private void ClearIoSimulator()
        {
            // Removes every header and grid from the panel and resets its rows to zero.
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel1.RowStyles.Clear();
            tableLayoutPanel1.RowCount = 0;

            // Releases each watch before the shared dictionary is emptied, for all instances at
            // once since it is static.
            foreach (var mapping in mappingsLocation.Values)
            {
                mapping.OnlineVarRef?.Release();
            }
            mappingsLocation.Clear();
        }

        // create a watch for the expression, null when it cannot be monitored
        private IOnlineVarRef5 FetchOnlineVarRef(string expression)
        {
            // Returns null if resolving the expression or creating the watch throws, including
            // when the watch is not an IOnlineVarRef5.
            IOnlineVarRef5 onlineVarRef = null;
            try
            {
                IVarRef varRef = AP.LanguageModelMgr.GetVarReference(applicationGuid, expression);
                onlineVarRef = (IOnlineVarRef5)SystemInstances.OnlineMgr.CreateWatch(varRef);
            }
            catch
            {
            }
            return onlineVarRef;
        }

        // when user drags the track bar then releases it after pressing cal button the track bar capture goes to false
        private void OnTrackBarMouseCaptureChanged(object sender, EventArgs e)
        {
            // When a drag ends, applies the PLC value that UpdateAnalogValues stored in Tag during
            // the drag. The update flag is set so this does not queue a write.
            var trackBar = sender as TrackBar;
            if (trackBar != null)
            {
                if (!trackBar.Capture && trackBar.Tag is int updatePendingValue)
                {
                    // tell the track bar to change its value to the new value
                    try
                    {
                        _isUpdatingValues = true;
                        trackBar.Value = updatePendingValue;
                        trackBar.Tag = null;
                    }
                    finally
                    {
                        _isUpdatingValues = false;
                    }
                }
            }
        }

        // handle the keyboard event for a track bar
        private void TrackBar_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Arrow keys pressed while the bar has focus step it like arrow keys in the grid.
            IncrementTrackBarValueByKeyboard(sender as TrackBar, e.Modifiers, e.KeyCode);
        }

        // handle the keyboard event for a data grid view and which row is selected
        void DataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Lets Left/Right step the bar of the selected row even while focus is in the grid.
            DataGridView dataGridView;
            if ((dataGridView = sender as DataGridView) != null)
            {
                var trackBar = GetTrackBarControlFromSelectedCell(dataGridView.SelectedCells);
                // The key is marked handled only when a bar was actually stepped.
                e.Handled |= IncrementTrackBarValueByKeyboard(trackBar, e.Modifiers, e.KeyCode);
            }

            // the track bar of the selected row when exactly one cell is selected
            TrackBar GetTrackBarControlFromSelectedCell(DataGridViewSelectedCellCollection selectedCells)
            {
                // With zero or several selected cells no bar is stepped.
                if (selectedCells.Count == 1)
                {
                    int rowIndex = selectedCells[0].RowIndex;
                    return GetControlBar(dataGridView, rowIndex) as TrackBar;
                }
                return null;
            }
        }

        // update the track barr's value (according to left or right buttons)
        private bool IncrementTrackBarValueByKeyboard(TrackBar trackBar, Keys modifiers, Keys keyCode)
        {
            // Steps the bar one twentieth of its range per Left/Right key press and returns
            // whether it acted.
            if (_isUpdatingValues)
            {
                return false;
            }

            var direction = GetDirection();
            if (direction != 0 && trackBar != null)
            {
                // Step is a twentieth of the range, rounded down. For example, 0..1000 gives 50; a
                // range under 20 gives 0, so the bar does not move though true is still returned.
                var inc = (int)Math.Floor((trackBar.Maximum - trackBar.Minimum) / 20.0);
                // Clamped to the range; the Value change raises ValueChanged, which queues the
                // write.
                trackBar.Value = Math.Max(trackBar.Minimum, Math.Min(trackBar.Maximum, trackBar.Value + inc * direction));
                return true;
            }

            return false;

            int GetDirection()
            {
                // Any modifier (Shift, Ctrl, Alt) disables stepping.
                if (modifiers != Keys.None)
                {
                    return 0;
                }

                switch (keyCode)
                {
                    case Keys.Left:
                        return -1;
                    case Keys.Right:
                        return 1;
                }

                return 0;
            }
        }

        // handle a led cell click event
        void OnLedCellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Writes the inverted LED state. The cell itself is not changed here; it shows the new
            // state once the watched value comes back through UpdateValues.
            if (sender is DataGridView dataGridView)
            {
                var cell = dataGridView[e.ColumnIndex, e.RowIndex] as DataGridViewLedCell;
                var firstCell = dataGridView[0, e.RowIndex];
                var mappingInfo = firstCell.Tag as MappingInfo;
                // A click in column 0 is not an LED cell, and read-only output LEDs are not
                // written.
                if (cell != null && !cell.ReadOnly && mappingInfo != null)
                {
                    WriteVariable(mappingInfo, !cell.LedState);
                }
            }
        }

        // queue the track bar so its value is written when the application is idle
        void OnTrackBarValueChanged(object sender, EventArgs e)
        {
            // Bars moved by code (UpdateAnalogValues, capture release) are not queued.
            if (_isUpdatingValues)
            {
                return;
            }

            if (sender is TrackBar tb)
            {
                lock (_trackBarStack)
                {
                    _trackBarStack.Add(tb);
                }
            }
        }

        // find the matching MappingInfo and write variable
        private void WriteVariable(string expression, object value)
        {
            // No write happens if the expression text is not a dictionary key.
            if (mappingsLocation.TryGetValue(expression, out var mappingInfo))
            {
                WriteVariable(mappingInfo, value);
            }
        }

        // write variables from UI
        private void WriteVariable(MappingInfo mappingInfo, object value)
        {
            // Sets the watch's prepared value and, when logged in, writes it to the PLC. It
            // repeats while NextValue is set, taking and clearing it each time.
            var onlineVarRef = mappingInfo.OnlineVarRef;

            // Rows without a watch are skipped, and so is any write during a programmatic update
            // or a preparation already in progress.
            if (onlineVarRef == null || _isUpdatingValues || _isPreparingValue)
            {
                return;
            }
            do
            {
                try
                {
                    // Set during preparation so the resulting Changed notification is ignored by
                    // UpdateValues.
                    _isPreparingValue = true;
                    switch (value)
                    {
                        // assuming if value is integer its raw value and need to be updated separately
                        case int val:
                            {
                                // An int is treated as a raw channel count and converted with the
                                // project, application and byte order into raw form.
                                onlineVarRef.SetPreparedRawValue(IoSimulatorHelper.ConverToRaw(projectHandle, applicationGuid, onlineVarRef, byteOrder, val));
                                break;
                            }
                        default:
                            {
                                // Other values, such as the bool from an LED click, are assigned
                                // as the prepared value directly.
                                onlineVarRef.PreparedValue = value;
                                break;
                            }
                    }
                }
                finally
                {
                    _isPreparingValue = false;
                }

                // Outside a logged-in application the prepared value is set but not sent.
                if (onlineApp != null && onlineApp.IsLoggedIn)
                {
                    // write the variables to the plc
                    onlineApp.WriteVariables(new[] { onlineVarRef });
                }

                // A value set on the mapping in the meantime is written on the next pass; the loop
                // ends when none is pending.
                value = mappingInfo.NextValue;
                mappingInfo.NextValue = null;
            } while(value != null);
        }

        // returns true if the column is the editable raw value column
        static bool IsRawValueColumn(DataGridView dataGridView, int columnIndex)
        {
            // True only for the raw column at count - 2. For example, 3 columns gives index 1 and
            // 4 columns gives index 2; digital grids have 2 columns and never match.
            if (dataGridView == null)
            {
                return false;
            }
            var count = dataGridView.Columns.Count;
            if (count > 2 && ((count - 2) == columnIndex))
            {
                return true;
            }
            return false;
        }

        // get the corresponding control at rowIndex
        static Control GetControlBar(DataGridView dataGridView, int rowIndex)
        {
            // Row 0 maps to Controls[2], row 1 to Controls[3], and so on, matching the order in
            // which SetIoSimulator adds bars.
            int controlIndex = rowIndex + 2; // the first two controls are the grid's scroll bars, subsequent ones are the bars
            // Returns null for rows whose bar index lies past the grid's controls, such as rows of
            // a digital grid.
            if (controlIndex >= dataGridView.Controls.Count)
            {
                return null;
            }
            return dataGridView.Controls[controlIndex];
        }

        /// <summary>
        /// After a raw value passes validation, it is written as an int through the row's track bar
        /// name, so analog output rows are never written.
        /// </summary>
        private void OnRawValueCellValidated(object sender, DataGridViewCellEventArgs e)
        {
            var dataGridView = sender as DataGridView;
            if (IsRawValueColumn(dataGridView, e.ColumnIndex))
            {
                var track = GetControlBar(dataGridView, e.RowIndex) as TrackBar;
                if (track != null)
                {
                    // Reads the current cell's formatted text; text that does not parse writes
                    // nothing.
                    var currentValue = dataGridView.CurrentCell.FormattedValue.ToString();
                    if (Int32.TryParse(currentValue, out int num))
                    {
                        WriteVariable(track.Name, num);
                    }
                }
            }
        }

        /// <summary>
        /// Rejects raw input for an input row that is not an integer or is outside the track bar's
        /// range. It reports the error and cancels, which keeps the user in the cell.
        /// </summary>
        private void OnRawValueCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // An earlier handler already rejected the value.
            if (e.Cancel)
            {
                return;
            }

            var dataGridView = sender as DataGridView;
            if (IsRawValueColumn(dataGridView, e.ColumnIndex))
            {
                var track = GetControlBar(dataGridView, e.RowIndex) as TrackBar;
                if (track != null)
                {
                    var formattedValue = e.FormattedValue.ToString();
                    if (Int32.TryParse(formattedValue, out int num))
                    {
                        // For example, a bar range of 0..1000 with input 1200 shows the
                        // out-of-range message with 0 and 1000.
                        if ((num < track.Minimum) || (num > track.Maximum))
                        {
                            AP.Engine.MessageService.Error(String.Format(CultureInfo.InvariantCulture, Strings.DeviceDataGrid_OutOfRange, e.FormattedValue, track.Minimum, track.Maximum));
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        AP.Engine.MessageService.Error(String.Format(CultureInfo.InvariantCulture, Strings.DeviceDataGrid_DataType, e.FormattedValue, typeof(int)));
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        // the open/close buttons
        private void Button_Click(object sender, EventArgs e)
        {
            // Walks the tab order from the button to its label and then to the grid below, and
            // toggles the grid's visibility.
            var button = sender as Button;
            var label = tableLayoutPanel1.GetNextControl(button, true);
            var dataGridView = tableLayoutPanel1.GetNextControl(label, true);
            if (dataGridView != null)
            {
                dataGridView.Visible = !dataGridView.Visible;
                // "-" while the grid is shown, "+" while it is collapsed.
                button.Text = dataGridView.Visible ? "-" : "+";
            }
        }

        /// <summary>
        /// Removes the three subscriptions made in the constructor, so the long-lived online
        /// manager and Application.Idle no longer call into the disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                AP.OnlineMgr.AfterApplicationDownload2 -= OnAfterApplicationDownload;
                AP.OnlineMgr.AfterApplicationLogout -= OnAfterApplicationLogout;
                Application.Idle -= OnApplicationIdle;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel's first column is a fixed 21 pixels for the collapse buttons; the second
        /// column holds the titles and grids.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.AutoScrollMinSize = new Size(315, 200);
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 21F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // IoSimulator
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "IoSimulator";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // the status led column
        private class DataGridViewLedColumn : DataGridViewColumn
        {
            /// <summary>
            /// Every cell in this column is a DataGridViewLedCell.
            /// </summary>
            public DataGridViewLedColumn()
            {
                CellTemplate = new DataGridViewLedCell();
            }
        }

        // the led programmed as a cell
        private class DataGridViewLedCell : DataGridViewCell, IDataGridViewEditingCell
        {
            /// <summary>
            /// A bool-valued cell drawn as a square LED, with no editing control.
            /// </summary>
            public DataGridViewLedCell() : base()
            {
                // no special code needed yet
            }

            // Cell functions

            public override Type EditType => null;

            // the boolean value represented by the ValueType
            public override Type ValueType
            {
                // Always bool; the setter accepts only typeof(bool) and throws for null or any
                // other type.
                get
                {
                    return typeof(bool);
                }
                set
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    if (value != typeof(bool))
                    {
                        throw new ArgumentException("ValueType must be " + typeof(bool).FullName + " type.");
                    }
                }
            }

            /// <summary>
            /// Casting Value to bool throws if the cell has no value; rows are created with false.
            /// </summary>
            public bool LedState
            {
                get { return (bool)Value; }
                set { Value = value; }
            }

            // IDataGridViewEditingCell functions

            public object EditingCellFormattedValue
            {
                // Formatted as "True" or "False", and parsed back the same way.
                get
                {
                    return LedState.ToString();
                }
                set
                {
                    // Input that Boolean.TryParse does not accept throws ArgumentException.
                    if (Boolean.TryParse(value.ToString(), out bool testValue))
                    {
                        LedState = testValue;
                    }
                    else
                    {
                        throw new ArgumentException("The value must be a boolean value.");
                    }
                }
            }

            /// <summary>
            /// Plain storage required by IDataGridViewEditingCell; nothing here reads it.
            /// </summary>
            public bool EditingCellValueChanged { get; set; }

            /// <summary>
            /// The context is ignored; the value is always the LED's text form.
            /// </summary>
            public object GetEditingCellFormattedValue(DataGridViewDataErrorContexts context)
            {
                return EditingCellFormattedValue;
            }

            /// <summary>
            /// Nothing to prepare, since the cell has no editing control.
            /// </summary>
            public void PrepareEditingCellForEdit(bool selectAll)
            {
                // nothing to do here
            }

            // the drawing code
            protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds
                , int rowIndex, DataGridViewElementStates elementState, object value
                , object formattedValue, string errorText, DataGridViewCellStyle cellStyle
                , DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
            {
                // 1: Draw the background
                using (SolidBrush brush = new SolidBrush(cellStyle.BackColor))
                {
                    // Fills the whole cell before the border and LED are drawn on top.
                    graphics.FillRectangle(brush, cellBounds);
                }

                // 2: Draw the borders
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

                // 3: Draw the LED in the on/off color with a border around it
                Rectangle ledBounds = new Rectangle(2, 4, 13, 13);
                // A 13x13 LED placed 2 pixels in and 4 pixels down from the cell's top-left
                // corner.
                ledBounds.Offset(cellBounds.Location);
                // Green with a dark green border when on, light gray with a dark gray border when
                // off.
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

        // class to keep track of mapping data
        private class MappingInfo
        {
            /// <summary>
            /// Ties one mapping to its watch and its grid row; the type is parsed once here for the
            /// analog raw conversion.
            /// </summary>
            public MappingInfo(IoSimulatorMapping ioMapping, IOnlineVarRef5 onlineVarRef, DataGridView dataGridView, int rowIndex)
            {
                IoMapping = ioMapping;
                OnlineVarRef = onlineVarRef;
                DataGridView = dataGridView;
                RowIndex = rowIndex; 
                Type = IoSimulatorHelper.ParseType(ioMapping.Type);
            }
            public IoSimulatorMapping IoMapping { get; private set; }
            public IOnlineVarRef5 OnlineVarRef { get; private set; }
            public IType Type { get; private set; }
            public DataGridView DataGridView { get; private set; }
            public int RowIndex { get; private set; }
            /// <summary>
            /// Looked up by index each time it is read, so it depends on rows never being reordered
            /// or removed.
            /// </summary>
            public DataGridViewRow Row { get => DataGridView.Rows[RowIndex]; }
            /// <summary>
            /// Value for WriteVariable to write after the current one; WriteVariable clears it
            /// after reading it.
            /// </summary>
            public object NextValue { get; set; }
            /// <summary>
            /// Last value shown in the row; lets unchanged notifications be skipped.
            /// </summary>
            public object LastValue { get; set; }

            // update the row contents
            public void UpdateRowValues(IOnlineVarRef onlineVarRef, Guid applicationGuid, ByteOrder byteOrder)
            {
                // Only a valid watch whose value differs from the last shown one updates the row;
                // Equals compares the values, not references.
                if (onlineVarRef.State == VarRefState.Valid && !Equals(LastValue, onlineVarRef.Value))
                {
                    LastValue = onlineVarRef.Value;
                    if (IoMapping.IsDigital)
                    {
                        // Digital values are expected to be bool, so the cast throws for any other
                        // type.
                        UpdateDigitalValues((bool)onlineVarRef.Value);
                    }
                    else
                    {
                        // Analog values are converted from the raw bytes with the parsed type and
                        // target byte order, then to Int32.
                        var convertedValue = AP.LanguageModelMgr.ConvertRaw(onlineVarRef.RawValue, Type, applicationGuid, byteOrder);
                        var value = Convert.ToInt32(convertedValue);
                        UpdateAnalogValues(value);
                    }
                }
            }

            // update a led value
            public void UpdateDigitalValues(bool value)
            {
                // Rejects analog mappings, since only digital grids have the LED in column 1.
                if (!IoMapping.IsDigital)
                {
                    throw new InvalidOperationException($"The mapping for '{IoMapping.Address}' is not digital.");
                }

                // Column 1 is the LED column in digital grids.
                Row.Cells[1].Value = value;
            }

            // update a track bar value
            public void UpdateAnalogValues(int value)
            {
                if (IoMapping.IsDigital)
                {
                    throw new InvalidOperationException($"The mapping for '{IoMapping.Address}' is not analog.");
                }

                var row = this.Row;
                var columnCount = row.Cells.Count;
                // Tested per mapping, not per grid. In a grid with no unit column, cell 1 is the
                // raw column, which the next lines overwrite anyway.
                var hasUnit = !String.IsNullOrWhiteSpace(IoMapping.Unit);
                // Maps the engineering value from the engineering range onto the
                // MinValue..MaxValue range for display with the unit.
                var realValue = IoSimulatorHelper.ScaleValue(value
                    , IoMapping.EngineeringMinValue, IoMapping.EngineeringMaxValue
                    , IoMapping.MinValue, IoMapping.MaxValue);
                // For example, "1,234.5 mA" in the current UI culture; empty when the mapping has
                // no unit.
                row.Cells[1].Value = hasUnit ? $"{realValue.ToString("#,##0.0", CultureInfo.CurrentUICulture)} {IoMapping.Unit}" : string.Empty;
                // The raw column and the bar column both get the engineering value.
                row.Cells[columnCount - 2].Value = value;
                row.Cells[columnCount - 1].Value = value;

                // track bar or data bar?
                var dataGridView = DataGridView;
                if (GetControlBar(dataGridView, RowIndex) is TrackBar bar)
                {
                    // Clamped so a value outside the bar's range does not throw.
                    var newValue = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value));
                    // if the track bar is being dragged then save the new value
                    if (bar.Capture)
                    {
                        // While the user is dragging, the value is kept in Tag and applied when
                        // capture is released.
                        bar.Tag = newValue;
                    }
                    else
                    {
                        // Called from UpdateValues with the update flag set, so this change is not
                        // queued as a write.
                        bar.Value = newValue;
                    }
                }
                else if (GetControlBar(dataGridView, RowIndex) is ProgressBar progressBar)
                {
                    // Applies the same shift used when the bar was created. For example, min -100
                    // and value -30 give 70 on a 0..200 bar.
                    var newValue = IoMapping.EngineeringMinValue <= 0 ? value + Math.Abs(IoMapping.EngineeringMinValue) : value;
                    var barValue = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, newValue));
                    progressBar.Value = barValue;
                }
            }
        }
    }
}
