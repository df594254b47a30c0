/*
 * Shows the PID control objects of the primary project as grid rows, lets the user set each one's
 * log size and sample time while logged out, and drives the controller's PID logs while logged in.
 * _listPidControls, _listPIDLogObject and _listOnlineVariables are matched by index. Each PID has
 * one row and one packet, and rows for stray .pidlog files found on the device are added after the
 * PID rows. On login a polling thread posts UpdateLogInfo to the UI thread every 500 ms.
 * UpdateLogInfo rebuilds the watch packets until every packet is valid, and after that it syncs
 * statuses, the progress bar and the command buttons. Read and Save set packet flags, send a
 * command and start a second thread that waits for FileCopied. The copied file is then charted
 * through the static OnReadLog event or saved to the chosen path.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Views;
using Veltebex.PIDControl.Plugin.Classes.Helper;
using Veltebex.PIDControl.Plugin.Objects;
using Veltebex.PIDControl.Plugin.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Veltebex.PIDControl.Plugin.Logs
{
    public partial class PIDLogViewControl : UserControl
    {
        #region Variables

        /// <summary>
        /// Starts true. EnableLogDescription sets it to false when the row list is empty, and uses
        /// it to restore the inputs once rows appear again.
        /// </summary>
        private bool _lastState = true;
        /// <summary>
        /// Becomes true only after InitializeOnlineVariables finds every packet valid. Until then
        /// each poll tick rebuilds all watches instead of reading them.
        /// </summary>
        private bool _onlineVariablesOk;
        /// <summary>
        /// Set while the binding source is reset or the grid cell is moved by code, so
        /// SelectionChanged and OnValueChange skip their work.
        /// </summary>
        private bool _refreshingBindSource;
        /// <summary>
        /// Set at the end of Load. Login, logout and object events are ignored until then.
        /// </summary>
        private bool _viewLoaded;
        /// <summary>
        /// Polling thread created on login. It is not a background thread and loops forever, so it
        /// ends only through Abort on logout or view close.
        /// </summary>
        private Thread _logThread;
        /// <summary>
        /// Background thread that polls for the controller's FileCopied flag after Read or Save.
        /// </summary>
        private Thread _threadFileCopied;
        /// <summary>
        /// Backing field for CurrentRow. Code that reads it directly skips the clamping done by the
        /// property.
        /// </summary>
        private Int32 _currentRow;
        /// <summary>
        /// Row captured when Read or Save is pressed, so FileCopiedFlag keeps checking that packet
        /// even if the selection moves meanwhile.
        /// </summary>
        private Int32 _fileCopiedRow;
        /// <summary>
        /// Period in milliseconds between polling ticks of _logThread.
        /// </summary>
        private int _threadLogSample = 500;
        /// <summary>
        /// Period in milliseconds between FileCopied checks.
        /// </summary>
        private int _threadFileCopiedSample = 1000;
        /// <summary>
        /// Destination picked in the save dialog. ManageTempLogFileToSave reads it once the copy
        /// finishes.
        /// </summary>
        private string _logSaveFileName;
        private Int32 _projectHandle;
        /// <summary>
        /// Cached by the OnlineApplication property on first access.
        /// </summary>
        private IOnlineApplication13 _onlineApplication;
        /// <summary>
        /// Marks that the lookup already ran, so a failed lookup is not retried and null stays
        /// cached.
        /// </summary>
        private Boolean _triedInstance;
        /// <summary>
        /// One packet per entry of _listPidControls, in the same order. Old-file rows have no
        /// packet.
        /// </summary>
        private List<LogOnlineVariablePacket> _listOnlineVariables;
        /// <summary>
        /// Data behind the grid: PID rows first, then any Old file rows.
        /// </summary>
        private List<PIDLogObject> _listPIDLogObject;
        private List<PIDControlObject> _listPidControls;
        /// <summary>
        /// Read by the Find predicate in GetListOfOldLogFiles, so it must be assigned before each
        /// Find call.
        /// </summary>
        private string _findFileName;
        private IOnlineVariable teste1;
        /// <summary>
        /// Each OnlineVariable adds itself here in its constructor. InitializeOnlineVariables
        /// releases and clears them before building new ones.
        /// </summary>
        private List<OnlineVariable> _listWatches = new List<OnlineVariable>();
        /// <summary>
        /// Makes LoadPersistentVariables run only for the first valid packet after a login. It is
        /// reset on logout.
        /// </summary>
        private bool _onlineTest;

        #endregion

        #region Constructors

        public PIDLogViewControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it writes to the controls created there.
            // With the designer values it shows a record time of "0 s", since sample is 0.
            InitializeComponentLocaleInfo();

            _listPIDLogObject = new List<PIDLogObject>();
            _listOnlineVariables = new List<LogOnlineVariablePacket>();

            // Replaces the designer maximum with 3072 (Kb, per kbLabel). Load and
            // AddOldFilesToPidLogObjectList set it again after rebinding.
            logMaxSizeNumericUpDown.Maximum = 3072;
            
            // Lets the control abort its threads when its own view closes.
            SystemInstances.Engine.Frame.ViewClosed += OnFrameViewClosed;

            SystemInstances.OnlineMgr.AfterApplicationLogin    += OnAfterApplicationLogin;
            SystemInstances.OnlineMgr.BeforeApplicationLogout += OnBeforeApplicationLogout;
            SystemInstances.OnlineMgr.AfterApplicationLogout  += OnAfterApplicationLogout;

            SystemInstances.ObjectMgr.ObjectAdded   += OnObjectAdded;
            SystemInstances.ObjectMgr.ObjectRenamed += OnObjectRenamed;
            SystemInstances.ObjectMgr.ObjectRemoved += OnObjectRemoved;
        }

        #endregion

        #region Online INTERFACE event handlers

        private void OnAfterApplicationLogout(object sender, OnlineEventArgs e)
        {
            // Turns the offline inputs back on. RefreshPidList then rebuilds every row with status
            // Offline and drops the Old file rows.
            EnableComponents();
            RefreshPidList();
        }

        private void OnBeforeApplicationLogout(object sender, OnlineCancelEventArgs e)
        {
            // Stops polling before logout and clears both flags. The next login then rebuilds the
            // watches and pushes the persistent values again.
            if (_viewLoaded)
            {
                if (_logThread != null)
                {
                    if (_logThread.IsAlive)
                    {
                        _logThread.Abort();
                        _logThread = null;
                    }
                }

                _onlineTest = false;
                _onlineVariablesOk = false;
            }
        }

        private void OnObjectAdded(object sender, EventArgs e)
        {
            // Only rebuilds while logged out. While logged in the rows stay as they were built,
            // which keeps them aligned with _listOnlineVariables.
            if (!OnlineApplication.IsLoggedIn && _viewLoaded)
            {
                RefreshPidList();
            }
        }

        private void OnObjectRenamed(object sender, ObjectRenamedEventArgs e)
        {
            // Unlike add and remove, a rename rebuilds the rows even while logged in.
            if (_viewLoaded)
            {
                RefreshPidList();
            }
        }

        private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            if (!OnlineApplication.IsLoggedIn && _viewLoaded)
            {
                RefreshPidList();
            }
        }

        private void StopFileCopiedThread()
        {
            // Only aborts a live thread. The field keeps the dead thread until it is replaced.
            if (_threadFileCopied != null && _threadFileCopied.IsAlive)
            {
                _threadFileCopied.Abort();
            }
        }

        #endregion

        #region Log component events

        private void logEnableCheckBox_Click(object sender, EventArgs e)
        {
            // No selected row (-1) makes the click revert the box to unchecked. Otherwise the row,
            // the project object and the enable state of the inputs are all updated.
            CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
            if (CurrentRow != -1)
            {
                _listPIDLogObject[CurrentRow].Enabled = logEnableCheckBox.Checked;
                InsertLogCode(logEnableCheckBox.Checked);
                // The numeric inputs are enabled only while the box is checked, so their state is
                // recomputed here.
                EnableComponents();
            }
            else
            {
                logEnableCheckBox.Checked = false;
            }
        }

        private void InsertLogCode(bool logCode)
        {
            // Rows past the PID count (Old files) give null here, since GetPidByIndex finds no PID
            // there.
            PIDControlObject pidToBeModified = GetPidByIndex(CurrentRow);
            PIDControlObject modifiedPid = GetPidControlToModify(pidToBeModified);
            modifiedPid.LogEnabled = logCode;
            // Called for its side effect before the object is committed.
            modifiedPid.GetLanguageModel(); //Needed to reprocess the pid object content
            // Commits the edited object, then reloads the list because the committed object may
            // not be the instance held in _listPidControls.
            SetPidControl(modifiedPid);
            _listPidControls = PIDConstraintsVerifier.FindPidObjects(_projectHandle);
        }

        /// <summary>
        /// Walks _listPidControls in order and returns the entry at that position. Returns null for
        /// a negative index or one past the end, for example index 3 with three PIDs.
        /// </summary>
        private PIDControlObject GetPidByIndex(int pidIndex)
        {
            var counter = 0;
            foreach (var pid in _listPidControls)
            {
                if (counter++ == pidIndex)
                {
                    return pid;
                }
            }

            return null;
        }

        private void logDeleteButton_Click(object sender, EventArgs e)
        {
            // SendLogCommand drops the command unless a non-Old row with a valid packet is
            // selected.
            SendLogCommand(Convert.ToInt32(ELogCommand.Delete));
        }

        private void logSaveButton_Click(object sender, EventArgs e)
        {
            // Lets the user pick where the CSV copy of the device log is written.
            var saveFileDialog = new SaveFileDialog
            {
                Filter = Resources.saveLogFile_Filter,
                Title  = Resources.saveLogFile_Title
            };

            saveFileDialog.ShowDialog();

            // A cancelled dialog leaves FileName empty, so nothing is sent.
            if (saveFileDialog.FileName != "")
            {
                // The temp path comes from the PID's object guid, so each PID has its own file,
                // for example "<My Documents>\<guid>.pidlog". ManageTempLogFileToSave reads back
                // from the same guid.
                var copyLogFileName = LogFileHelper.MyDocumentsPath() + "\\" + _listOnlineVariables[_currentRow].LocalId + ".pidlog";

                // Both flags are cleared before the command, so FileCopiedFlag reacts only to a
                // copy finished after this request.
                _listOnlineVariables[_currentRow].SaveFlag = false;
                _listOnlineVariables[_currentRow].FileCopied = false;
                _listOnlineVariables[_currentRow].TempLogFileName = copyLogFileName;
                _fileCopiedRow = _currentRow;
                // FileCopiedFlag tells save from chart by comparing the packet's LogCommand with
                // ReadToCsv, so this command value decides where the file goes.
                SendLogCommand(Convert.ToInt32(ELogCommand.ReadToCsv));

                _logSaveFileName = saveFileDialog.FileName;
                // Any earlier watcher is stopped, so only one thread polls FileCopied at a time.
                StopFileCopiedThread();
                _threadFileCopied = new Thread(FileCopiedThreadMethod);
                _threadFileCopied.IsBackground = true;
                _threadFileCopied.Start();
            }
        }

        private void logStartButton_Click(object sender, EventArgs e)
        {
            // Issues one command chosen from the current status. Absent sends Create, Stopped
            // sends Start, Recording sends Stop. Any other status does nothing, which matches the
            // button captions set in ManageCommandButtons.
            if (_listOnlineVariables[_currentRow].IsPacketOk())
            {
                var logStatus = IntToLogStatus(Convert.ToInt32(_listOnlineVariables[_currentRow].LogStatus));

                if (logStatus == ELogStatus.Absent)
                {
                    SendLogCommand(Convert.ToInt32(ELogCommand.Create));
                }
                else if (logStatus == ELogStatus.Stopped)
                {
                    // The packet's WriteLogPidId runs before Start is sent.
                    _listOnlineVariables[_currentRow].WriteLogPidId();
                    SendLogCommand(Convert.ToInt32(ELogCommand.Start));
                }
                else if (logStatus == ELogStatus.Recording)
                {
                    SendLogCommand(Convert.ToInt32(ELogCommand.Stop));
                }
            }
        }

        private void GetDirectoryInfo()
        {
            var project           = SystemInstances.Engine.Projects.PrimaryProject;
            var onlineApplication = SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication) as IOnlineApplication11;

            // Logs in by itself when no session exists before asking the device for its files.
            if (onlineApplication.IsLoggedIn == false)
            {
                onlineApplication.Login(false);
            }

            var onlineDevice = onlineApplication.OnlineDevice as IOnlineDevice10;

            if (onlineDevice != null)
            {
                var service = onlineDevice.CreateDirFunctionService();
                // Lists directory "." asynchronously. The service is passed as state so the
                // callback can call EndGetDirectoryInfo on it.
                service.BeginGetDirectoryInfos(CompleteGetDirectoryInfo, service, ".", true);
            }
        }

        private void CompleteGetDirectoryInfo(IAsyncResult result)
        {
            // Runs on the thread that completes the call, so control updates are posted with
            // BeginInvoke below.
            IDirInfo[] infos = ((IDirectoryFunctionService)result.AsyncState).EndGetDirectoryInfo(result);
            var listLogFiles = new List<CpuLogFileInfo>();

            for (int i = 0; i < infos.Length; i++)
            {
                // A substring test, so any name containing ".pidlog" counts, not only names ending
                // with it.
                if (infos[i].Name.Contains(".pidlog"))
                {
                    listLogFiles.Add(new CpuLogFileInfo(infos[i].Name, infos[i].GetFileSize()));
                }
            }

            // The filtering reads _listPidControls and the list update touches bound controls, so
            // both run on the UI thread.
            BeginInvoke((MethodInvoker)(() =>
            {
                List<CpuLogFileInfo> listOldLogFiles = GetListOfOldLogFiles(listLogFiles);
                AddOldFilesToPidLogObjectList(listOldLogFiles);
            }));
        }

        private void AddOldFilesToPidLogObjectList(List<CpuLogFileInfo> listOldLogFiles)
        {
            // Null means no unmatched files were found, and the rows stay as they are.
            if (listOldLogFiles != null)
            {
                PIDLogObject pidLogObject;
                var listCount = 0;

                foreach (var element in listOldLogFiles)
                {
                    // Old files get fixed placeholder values: 1 Kb, sample 0, disabled, status
                    // Old. Other code checks this status to keep these rows away from packet
                    // indices.
                    pidLogObject = new PIDLogObject
                    {
                        Name    = listOldLogFiles[listCount].FileName,
                        FileMaxSize = 1,
                        Sample  = 0,
                        Enabled = false,
                        Status  = ELogStatus.Old
                    };

                    _listPIDLogObject.Add(pidLogObject);

                    listCount++;
                }

                // Rebinding raises SelectionChanged, which the flag tells to ignore.
                _refreshingBindSource         = true;
                PIDLogObjectBindingSource.DataSource = _listPIDLogObject;
                CurrentRow                    = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
                logMaxSizeNumericUpDown.Maximum = 3072;
                _refreshingBindSource         = false;
            }
        }

        private List<CpuLogFileInfo> GetListOfOldLogFiles(List<CpuLogFileInfo> listLogFiles)
        {
            // Null is returned both for no files and for no unmatched files. Callers treat both
            // the same way.
            if (listLogFiles.Count == 0)
            {
                return null;
            }

            List<CpuLogFileInfo> listOldLogFiles = null;

            var counter = 0;
            foreach (var element in listLogFiles)
            {
                _findFileName = element.FileName;
                // A file counts as old when no PID object name equals its whole file name,
                // compared exactly.
                if (_listPidControls.Find(pid => pid.MetaObject.Name == _findFileName) == null)
                {
                    if (listOldLogFiles == null)
                    {
                        listOldLogFiles = new List<CpuLogFileInfo>();
                    }

                    listOldLogFiles.Add(listLogFiles[counter]);
                }

                counter++;
            }

            return listOldLogFiles;
        }

        private void logReadButton_Click(object sender, EventArgs e)
        {
            // Same setup as Save, but the ReadToScreen command routes the copied file to the chart
            // through OnReadLog.
            var copyLogFileName = LogFileHelper.MyDocumentsPath() + "\\" + _listOnlineVariables[_currentRow].LocalId + ".pidlog";

            _listOnlineVariables[_currentRow].SaveFlag = false;
            _listOnlineVariables[_currentRow].FileCopied = false;
            _listOnlineVariables[_currentRow].TempLogFileName = copyLogFileName;
            _fileCopiedRow = _currentRow;
            SendLogCommand(Convert.ToInt32(ELogCommand.ReadToScreen));

            StopFileCopiedThread();
            _threadFileCopied = new Thread(FileCopiedThreadMethod);
            _threadFileCopied.IsBackground = true;
            _threadFileCopied.Start();
        }

        private void RefreshPidList()
        {
            _listPidControls = PIDConstraintsVerifier.FindPidObjects(_projectHandle); //Note that checksums, guids, will be different
            // The selection is read before the rows are cleared, so the CurrentRow getter clamps
            // against the old count.
            CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
            _listPIDLogObject.Clear();
            PIDLogObject pidLogObject;

            foreach (var pid in _listPidControls)
            {
                // Sample is shown in milliseconds as LogSample times SampleTime, for example 5 ×
                // 100 = 500 ms.
                pidLogObject = new PIDLogObject
                {
                    Name        = pid.MetaObject.Name,
                    FileMaxSize = pid.LogFileMaxSize,
                    Sample      = pid.LogSample * pid.SampleTime,
                    Enabled     = pid.LogEnabled
                };

                // While logged in the status is left at its default until OnlineOperations reads
                // it from the controller.
                if (!OnlineApplication.IsLoggedIn)
                {
                    pidLogObject.Status = ELogStatus.Offline;
                }

                _listPIDLogObject.Add(pidLogObject);
            }

            // Captured before rebinding so the same row can be selected again afterwards.
            var pidIndex = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : 0;
            
            // Keeps SelectionChanged and OnValueChange inactive while the grid is rebound and the
            // cell is moved.
            _refreshingBindSource = true;
            RefreshBindingSource();

            EnableLogDescription();

            // With no rows there is no cell to select.
            if (_listPIDLogObject.Count == 0) { return; }

            // If the list shrank below the old selection, the selection moves to the last row.
            if (_listPIDLogObject.Count - 1 < pidIndex)
            {
                logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid.Rows[_listPIDLogObject.Count - 1].Cells[0];
            }
            else
            {
                logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid.Rows[pidIndex].Cells[0];
            }
            _refreshingBindSource = false;
        }

        private void EnableLogDescription()
        {
            // Does anything only while logged out, because online the inputs are disabled.
            if (!OnlineApplication.IsLoggedIn)
            {
                var enabled = _listPIDLogObject.Count != 0;

                EnableOfflineComponents();

                // With no PIDs the inputs are zeroed and the minimums lowered to 0 first, because
                // a Value below Minimum would be rejected.
                if (!enabled)
                {
                    _lastState = enabled;
                    logEnableCheckBox.Checked = false;
                    logRecordTimeValueLabel.Text = String.Format(CultureInfo.CurrentCulture, "{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";
                    logMaxSizeNumericUpDown.Minimum = 0;
                    logMaxSizeNumericUpDown.Value   = 0;
                    logSampleNumericUpDown.Minimum  = 0;
                    logSampleNumericUpDown.Value    = 0;
                }
                else
                {
                    // Only the first call after an empty list restores the inputs from the current
                    // row. Later calls leave the user's values alone.
                    if (!_lastState)
                    {
                        logEnableCheckBox.Checked       = _listPidControls[CurrentRow].LogEnabled;
                        logMaxSizeNumericUpDown.Minimum = 1;
                        logMaxSizeNumericUpDown.Value   = 1;
                        // Minimum is raised before Value is assigned, so the sample is checked
                        // against this PID's step.
                        logSampleNumericUpDown.Minimum  = _listPidControls[CurrentRow].SampleTime;
                        logSampleNumericUpDown.Value    = _listPIDLogObject[CurrentRow].Sample;
                        logRecordTimeValueLabel.Text    = String.Format(CultureInfo.CurrentCulture, "{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";
                        _lastState                      = enabled;
                    }
                    // Set on every non-empty call, which undoes the 0 minimum from the empty
                    // branch.
                    logMaxSizeNumericUpDown.Minimum = 1;
                }
            }
        }

        /// <summary>
        /// Wired by the designer to the Click event of both numeric inputs. It changes the project
        /// only while logged out and never during a rebind.
        /// </summary>
        private void OnValueChange(object sender, EventArgs e)
        {
            if (!OnlineApplication.IsLoggedIn && !_refreshingBindSource)
            {
                SetPersistentVariable(sender);
            }
        }

        private void PIDLogViewControl_Load(object sender, EventArgs e)
        {
            // The handle is kept so every later FindPidObjects call queries the same project.
            _projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
            _listPidControls = PIDConstraintsVerifier.FindPidObjects(_projectHandle); //Note that checksums, guids, will be different

            _listPIDLogObject.Clear();
            PIDLogObject pidLogObject;
            foreach (var pid in _listPidControls)
            {
                pidLogObject = new PIDLogObject
                {
                    Name        = pid.MetaObject.Name,
                    FileMaxSize = pid.LogFileMaxSize,
                    Sample      = pid.LogSample * pid.SampleTime,
                    Enabled     = pid.LogEnabled,
                    Status      = ELogStatus.Offline
                };
                // Clears the flag so the first poll tick builds the watches. With no PIDs this
                // line never runs.
                _onlineVariablesOk = false;
                _listPIDLogObject.Add(pidLogObject);
            }

            PIDLogObjectBindingSource.DataSource = _listPIDLogObject;
            CurrentRow                           = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
            logMaxSizeNumericUpDown.Maximum      = 3072;
            // Event handlers start acting only from here on.
            _viewLoaded                          = true;

            // If the session was already open when the view loaded, the login event has already
            // passed, so its handler is called directly.
            if (OnlineApplication.IsLoggedIn)
            {
                OnAfterApplicationLogin(null, null);
            }

            EnableLogDescription();
            EnableComponents();
        }

        private void OnAfterApplicationLogin(object sender, OnlineEventArgs e)
        {
            if (_viewLoaded)
            {
                // Recomputes which controls are usable now that the session is open.
                EnableComponents();

                // Starts a poller only when none is running and there is at least one PID.
                if (_logThread == null || _logThread.IsAlive == false)
                {
                    if (_listPidControls.Count > 0)
                    {
                        _logThread = new Thread(LogThreadMethod);
                        _logThread.Start();
                    }
                }
                // Always runs on login, so Old file rows are added even when no poller starts.
                GetDirectoryInfo();
            }
        }

        /// <summary>
        /// The polling thread loops forever, so it is aborted here when this view closes.
        /// </summary>
        private void OnFrameViewClosed(object sender, ViewEventArgs e)
        {
            // Other views closing are ignored. Closing this one also stops the file-copy watcher.
            if (e.View != null && e.View.Control == this)
            {
                StopFileCopiedThread();
            }

            if (e.View != null && e.View.Control == this && _logThread != null)
            {
                if (_logThread.IsAlive)
                {
                    _logThread.Abort();
                    _logThread = null;
                }
            }
        }

        #endregion

        #region Variable accessor functions

        /// <summary>
        /// The getter clamps and stores the stored index: past the end goes to the last row, no
        /// rows gives -1, and -1 with rows gives 0. For example, a stored 5 with three rows returns
        /// 2. The setter stores any value unchanged.
        /// </summary>
        private Int32 CurrentRow
        {
            get
            {
                if (_currentRow != -1 && (_currentRow + 1 > _listPIDLogObject.Count))
                {
                    _currentRow = _listPIDLogObject.Count - 1;
                }
                else if (_listPIDLogObject.Count == 0)
                {
                    _currentRow = -1;
                }
                else if (_currentRow == -1 && _listPIDLogObject.Count != 0)
                {
                    _currentRow = 0;
                }
                return _currentRow;
            }
            set { _currentRow = value; }
        }

        private IOnlineApplication13 OnlineApplication
        {
            // Resolved once from the primary project's active application. A failed cast leaves it
            // null for the life of the control.
            get
            {
                if ((_onlineApplication == null) && !_triedInstance)
                {
                    var project = SystemInstances.Engine.Projects.PrimaryProject;
                    _onlineApplication = SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication) as IOnlineApplication13;
                    _triedInstance = true;
                }
                return _onlineApplication;

            }
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Lets UpdateLogInfo post itself to the UI thread.
        /// </summary>
        private delegate void LogMonitor();

        public delegate void ReadLogHandler(object sender, LogEventArgs e);

        /// <summary>
        /// Static, so subscribers receive reads from every instance of this control. The sender
        /// tells them apart.
        /// </summary>
        public static event ReadLogHandler OnReadLog;

        /// <summary>
        /// Packages the PID guid and the parsed samples. Nothing happens without subscribers.
        /// </summary>
        private void ReadLog(string pidGuid, List<ChartSamplePacket> list)
        {
            var e = new LogEventArgs(pidGuid, list);
            if (OnReadLog != null)
            {
                OnReadLog(this, e);
            }
        }

        /// <summary>
        /// Sets captions from the resources at run time, on top of the designer values.
        /// </summary>
        private void InitializeComponentLocaleInfo()
        {
            nameDataGridViewTextBoxColumn.HeaderText = Resources.Name_Text;
            statusDataGridViewTextBoxColumn.HeaderText = Resources.Status_Text;
            sampleDataGridViewTextBoxColumn.HeaderText = Resources.Sample_Text;

            logStartButton.Text = Resources.logCreateFile_Text;
            logDeleteButton.Text = Resources.Delete_Text;
            logSaveButton.Text = Resources.SaveLink_Text;
            logReadButton.Text = Resources.Read_Text;
            kbLabel.Text = Resources.KB_Text;
            msLabel.Text = Resources.Milliseconds_Text;
            logMaxSizeLabel.Text = Resources.LogMaxSizeLabel_Text;
            logSampleLabel.Text = Resources.LogSampleLabel_Text;
            logFileSizeLabel.Text = Resources.LogFileSizeLabel_Text;
            logRecordTimeLabel.Text = Resources.LogRecordTimeLabel_Text;
            logPercentageLabel.Text = "0%";
            logRecordTimeValueLabel.Text = String.Format(CultureInfo.CurrentCulture, "{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";
            logEnableCheckBox.Text = Resources.LogEnableCheckBox_Text;

            logEnableCheckBox.Text = Resources.LogEnableCheckBox_Text;
            logDescriptionGroupBox.Text = Resources.LogDescriptionGroupBox_Text;
        }

        private void EnableComponents()
        {
            // Online first: EnableOnLineComponents reads logEnableCheckBox.Checked, which no step
            // here changes.
            EnableOnLineComponents();
            EnableOfflineComponents();
        }

        private void EnableOnLineComponents()
        {
            // Buttons work only online, either when logging is checked for the row or when the row
            // is an Old file, so that Delete can be used on it.
            buttonsFlowLayout.Enabled = (OnlineApplication.IsLoggedIn && logEnableCheckBox.Checked) ||
                                        (OnlineApplication.IsLoggedIn && CurrentRow != -1 && _listPIDLogObject[CurrentRow].Status == ELogStatus.Old);
        }

        private void EnableOfflineComponents()
        {
            // Settings are editable only offline. The size, sample and record-time controls also
            // need the enable box checked.
            logEnableCheckBox.Enabled       = !OnlineApplication.IsLoggedIn;
            logMaxSizeNumericUpDown.Enabled = !OnlineApplication.IsLoggedIn && logEnableCheckBox.Checked;
            logSampleNumericUpDown.Enabled  = !OnlineApplication.IsLoggedIn && logEnableCheckBox.Checked;
            logRecordTimeValueLabel.Enabled = !OnlineApplication.IsLoggedIn && logEnableCheckBox.Checked;
        }

        /// <summary>
        /// Returns how long a file of maxFileSize Kb lasts at one record per sample. The size in
        /// bytes, minus a 56-byte header and one 16-byte record, is divided by 16, one record is
        /// added back, and the result is multiplied by the sample in ms. For example, 1 Kb at 500
        /// ms gives ((1024 − 72) / 16 + 1) × 500 = 60.5 × 500 = 30250 ms.
        /// </summary>
        private UInt64 RecordTimeMilliseconds(int maxFileSize, int sample)
        {
            var headerSize = 56;
            var dataSize = 16;

            return (UInt64)(((Convert.ToDouble((maxFileSize * 1024) - (headerSize + dataSize)) / dataSize) + 1) * sample);
        }

        private double RecordTimeSeconds(int maxFileSize, int sample)
        {
            // For example, 30250 ms becomes 30.25, which the callers format as "30.25 s".
            return Convert.ToDouble(RecordTimeMilliseconds(maxFileSize, sample)) / 1000.0;
        }

        private ELogStatus IntToLogStatus(int logStatus)
        {
            // Maps the controller's status codes 0 to 4. Any other value, negative ones included,
            // reads as Disabled. Old and Offline are never produced here.
            switch (logStatus)
            {
                case 0:
                    return ELogStatus.Disabled;
                case 1:
                    return ELogStatus.Stopped;
                case 2:
                    return ELogStatus.Recording;
                case 3:
                    return ELogStatus.Uploading;
                case 4:
                    return ELogStatus.Absent;
                default:
                    return ELogStatus.Disabled;
            }
        }

        private int LogMaxSizeToRegisters(int maxSize)
        {
            // Returns the number of 16-byte records after the 56-byte header. The quotient for
            // whole Kb is always x.5, and Convert.ToInt32 rounds half to even. For example, 1 Kb
            // gives 968 / 16 = 60.5, which becomes 60, and 2 Kb gives 124.5, which becomes 124.
            return Convert.ToInt32(Convert.ToDouble((maxSize * 1024) - 56) / 16);
        }

        #endregion

        #region Online functions

        private void ClearOnlineVariables()
        {
            // Empties the packet list if it has entries.
            if (_listOnlineVariables.Count != 0)
            {
                _listOnlineVariables.Clear();
            }
        }

        /// <summary>
        /// Wraps one controller watch behind IOnlineVariable. It re-raises the watch's change as
        /// Changed, and its setter writes straight to the controller.
        /// </summary>
        public class OnlineVariable : IOnlineVariable
        {
            private IOnlineVarRef2 _varRef;
            private PIDLogViewControl _pidLogView;
                                             
            public OnlineVariable(PIDLogViewControl pidLogView, IOnlineVarRef2 onlineVarRef)
            {
                _pidLogView = pidLogView;
                _varRef = onlineVarRef;
                _varRef.Changed += onlineVarRef_Changed;
                // Registering here is what lets InitializeOnlineVariables release every watch on
                // the next rebuild.
                pidLogView._listWatches.Add(this);
            }

            public void Release()
            {
                // Unhooked before release, so a released watch no longer forwards changes.
                _varRef.Changed -= onlineVarRef_Changed;
                _varRef.Release();
            }

            public event EventHandler Changed;

            public object Value
            {
                get
                {
                    // Returns null until the watch turns Valid, so packets see no value before the
                    // first good read.
                    if (_varRef != null && _varRef.State == VarRefState.Valid)
                    {
                        return _varRef.Value;
                    }
                    return null;
                }
                set
                {
                    if (_varRef != null)
                    {
                        // The value is staged on the watch and then written at once through the
                        // owning control.
                        _varRef.PreparedValue = value;
                        _pidLogView.WriteVariable(this);
                    }
                }
            }

            public IOnlineVarRef2 OnlineVarRef
            {
                get
                {
                    return _varRef;
                }
            }

            private void onlineVarRef_Changed(IOnlineVarRef varRef)
            {
                // Re-raised with this wrapper as sender instead of the raw watch.
                if (Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        public IOnlineVariable GetVariable(string pouName, string varName)
        {
            // The symbol is the POU and variable joined by a dot, for example "PID_1.LogCommand".
            // Invariant culture keeps the format fixed.
            var symbol = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", pouName, varName);
            try
            {
                var varRef = SystemInstances.LanguageModelMgr.GetVarReference(OnlineApplication.ApplicationGuid, symbol);
                var onlineVarRef = SystemInstances.OnlineMgr.CreateWatch(varRef) as IOnlineVarRef2;
                // Any failure returns null, including a watch that fails the IOnlineVarRef2 cast:
                // the constructor then throws on the null reference inside this try.
                return new OnlineVariable(this, onlineVarRef);
            }
            catch
            {
                return null;
            }
        }

        public IOnlineVariable GetRetainVariable(string pouName, string varName, int pidIndex)
        {
            // Adds the PID's index as an array subscript, for example "PID_1.LogStatus[3]" for
            // index 3.
            var symbol = String.Format(CultureInfo.InvariantCulture, "{0}.{1}[{2}]", pouName, varName, pidIndex);
            try
            {
                var varRef = SystemInstances.LanguageModelMgr.GetVarReference(OnlineApplication.ApplicationGuid, symbol);
                var onlineVarRef = SystemInstances.OnlineMgr.CreateWatch(varRef) as IOnlineVarRef2;
                return new OnlineVariable(this, onlineVarRef);
            }
            catch
            {
                return null;
            }
        }

        private void WriteVariable(OnlineVariable var)
        {
            // Writes only this one watch.
            OnlineApplication.WriteVariables(new IOnlineVarRef[] { var.OnlineVarRef });

            // Blocks the caller for about 200 ms (10 × 20 ms) while still pumping window messages,
            // so other UI handlers can run during a write.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        #endregion

        #region Objects functions

        private PIDControlObject GetPidControlToModify(PIDControlObject pid)
        {
            // Objects that are not yet editable are swapped for the editable instance from the
            // object manager. Editable ones are returned as they are.
            if (!pid.MetaObject.IsToModify)
            {
                return (PIDControlObject)SystemInstances.ObjectMgr.GetObjectToModify(pid.MetaObject.ProjectHandle, pid.MetaObject.ObjectGuid).Object;
            }
            return pid;
        }

        private void SetPidControl(PIDControlObject pid)
        {
            // Only editable objects are committed. Read-only ones are ignored.
            if (pid.MetaObject.IsToModify)
            {
                SystemInstances.ObjectMgr.SetObject(pid.MetaObject, true, null);
            }
        }

        #endregion

        #region Log functions

        private void SendLogCommand(Int32 command)
        {
            // All of these must hold: a row is selected, it is not an Old file, the packets exist
            // and this packet is valid. Otherwise the command is dropped.
            if (_currentRow != -1 && (_listPIDLogObject[CurrentRow].Status != ELogStatus.Old) && _listOnlineVariables.Count != 0 && _listOnlineVariables[_currentRow].IsPacketOk())
            {
                   _listOnlineVariables[_currentRow].LogCommand = command;
            }
        }

        private void ItemListChanged()
        {
            // Only online, because there the rows change when OnlineOperations reports a new
            // status.
            if (OnlineApplication.IsLoggedIn)
            {
                CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
                
                if (CurrentRow != -1)
                {
                    _refreshingBindSource = true;
                    RefreshBindingSource();
                    // Rebinding loses the grid selection, so the previous row is selected again
                    // under the suppress flag.
                    logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid.Rows[CurrentRow].Cells[0];
                    _refreshingBindSource = false;
                }
            }
        }

        private void RefreshBindingSource()
        {
            //They're used to reset the binding source to refresh the dataGridView if one of its line were modified
            PIDLogObjectBindingSource.DataSource = typeof(PIDLogObject);
            PIDLogObjectBindingSource.DataSource = _listPIDLogObject;
        }

        private void ManageCommandButtons()
        {
            // Sets each button from the row's status. Disabled and Uploading turn all buttons off,
            // Stopped turns all on with the Start caption, Recording leaves only Stop on, and
            // Absent leaves only Create on. Old rows allow only Delete.
            if (_currentRow != -1 && (_listPIDLogObject[CurrentRow].Status != ELogStatus.Old ))
            {
                if (_listOnlineVariables[_currentRow].IsPacketOk())
                {
                    var logStatus = IntToLogStatus(Convert.ToInt32(_listOnlineVariables[_currentRow].LogStatus));

                    if (logStatus == ELogStatus.Disabled)
                    {
                        logStartButton.Enabled  = false;
                        logStartButton.Text     = Resources.logCreateFile_Text;
                        logDeleteButton.Enabled = false;
                        logReadButton.Enabled   = false;
                        logSaveButton.Enabled   = false;
                    }
                    else if (logStatus == ELogStatus.Stopped)
                    {
                        logStartButton.Text     = Resources.StartButton_Text;
                        logStartButton.Enabled  = true;
                        logDeleteButton.Enabled = true;
                        logReadButton.Enabled   = true;
                        logSaveButton.Enabled   = true;
                    }
                    else if (logStatus == ELogStatus.Recording)
                    {
                        logStartButton.Text     = Resources.logStop_Text;
                        logStartButton.Enabled  = true;
                        logDeleteButton.Enabled = false;
                        logReadButton.Enabled   = false;
                        logSaveButton.Enabled   = false;
                    }
                    else if (logStatus == ELogStatus.Uploading)
                    {
                        // Uploading keeps whichever Start caption was shown before.
                        logStartButton.Enabled  = false;
                        logDeleteButton.Enabled = false;
                        logReadButton.Enabled   = false;
                        logSaveButton.Enabled   = false;
                    }
                    else if (logStatus == ELogStatus.Absent)
                    {
                        logStartButton.Text     = Resources.logCreateFile_Text;
                        logStartButton.Enabled  = true;
                        logDeleteButton.Enabled = false;
                        logReadButton.Enabled   = false;
                        logSaveButton.Enabled   = false;
                    }

                    // The online button panel also depends on the enable box, so it is recomputed
                    // after every status pass.
                    EnableComponents();
                }
            }
            else if (_currentRow != -1 && (_listPIDLogObject[CurrentRow].Status == ELogStatus.Old))
            {
                logStartButton.Text     = Resources.StartButton_Text;
                logStartButton.Enabled  = false;
                logDeleteButton.Enabled = true;
                logReadButton.Enabled   = false;
                logSaveButton.Enabled   = false;
                EnableComponents();
            }
        }

        private void UpdateProgressBar()
        {
            //You have to invoke, because the user control was create by one thread and this method is called by another thread.
            if (_listPIDLogObject[CurrentRow].Status != ELogStatus.Old)
            {
                if (CurrentRow != -1 && _listOnlineVariables[CurrentRow].IsPacketOk())
                {
                    // Status 4 (Absent) and statuses 0 or below show 0%.
                    if (_listOnlineVariables[CurrentRow].LogStatus > 0 && _listOnlineVariables[CurrentRow].LogStatus != 4)
                    {
                       logFileSizeProgressBar.Invoke((MethodInvoker)(() =>
                        {

                            // Recorded registers over the register capacity, in percent. For
                            // example, 45 of 60 gives 75%. Values above 100 are capped below.
                            var value = Convert.ToInt32((Convert.ToDouble(_listOnlineVariables[CurrentRow].LogRegistersRecorded) / _listOnlineVariables[CurrentRow].LogMaxSize) * 100);

                            logFileSizeProgressBar.Value = (value > 100 ? 100 : value);
                            logFileSizeProgressBar.Refresh();
                            logPercentageLabel.Text = logFileSizeProgressBar.Value + "%";

                        }));
                    }
                    else
                    {
                        logFileSizeProgressBar.Invoke((MethodInvoker)(() =>
                        {
                            logFileSizeProgressBar.Value = 0;
                            logFileSizeProgressBar.Refresh();
                            logPercentageLabel.Text = logFileSizeProgressBar.Value + "%";

                        }));
                    }
                }
            }
            else
            {
                logFileSizeProgressBar.Invoke((MethodInvoker)(() =>
                {
                    logFileSizeProgressBar.Value = 0;
                    logPercentageLabel.Text = "0 %";
                }));

            }
        }

        private bool OnlineListOk()
        {
            // Returns true for an empty list, so zero PIDs counts as ready.
            for (var i = 0; i < _listOnlineVariables.Count; i++)
            {
                if (!_listOnlineVariables[i].IsPacketOk())
                {
                    return false;
                }
            }

            return true;
        }

        private void LogThreadMethod()
        {
            // Never exits by itself. Each tick posts UpdateLogInfo and sleeps again without
            // waiting for it.
            while (true)
            {
                Thread.Sleep(_threadLogSample);
                UpdateLogInfo();
            }
        }

        private void UpdateLogInfo()
        {
            //Not overloaded because InvokeRequired doesn't work in overloaded function
            if (this.logPIDControllersDataGrid.InvokeRequired)
            {
                var monitor = new LogMonitor(UpdateLogInfo);
                this.BeginInvoke(monitor);
            }
            else
            {
                if (_onlineVariablesOk)
                {
                    UpdateLogVariables();
                }
                else
                {
                    InitializeOnlineVariables();
                }
            }
        }

        private delegate void FileCopiedMonitor();
        private void FileCopiedThreadMethod()
        {
            // Never exits by itself. The file handlers or StopFileCopiedThread abort it.
            while (true)
            {
                Thread.Sleep(_threadFileCopiedSample);
                FileCopiedWait();
            }
        }

        private void FileCopiedWait()
        {
            //Not overloaded because InvokeRequired doesn't work in overloaded function
            if (this.logPIDControllersDataGrid.InvokeRequired)
            {
                var monitor = new FileCopiedMonitor(FileCopiedWait);
                this.BeginInvoke(monitor);
            }
            else
            {
                FileCopiedFlag();
            }
        }

        private void FileCopiedFlag()
        {
            // Acts only once the controller reports the copy finished for the row captured at Read
            // or Save.
            if (_listOnlineVariables[_fileCopiedRow].FileCopied)
            {
                // The packet's current LogCommand decides: ReadToCsv saves to disk, any other
                // value goes to the chart.
                if (_listOnlineVariables[_fileCopiedRow].LogCommand == Convert.ToInt32(ELogCommand.ReadToCsv))
                {
                    ManageTempLogFileToSave();
                }
                else
                {
                    ManageTempLogFileToChart();
                }
            }
        }

        private void ManageTempLogFileToChart()
        {
            // Runs on the UI thread, so this aborts the watcher thread and not the caller, which
            // stops further checks of this copy.
            _threadFileCopied.Abort();
            var pidGuid = _listOnlineVariables[_fileCopiedRow].LocalId.ToString();
            var fileMaxSize = (uint)_listOnlineVariables[_fileCopiedRow].LogMaxSize;
            // The temp file is found by the PID's guid. The packet's register count is passed as
            // the file size.
            var readList = LogFileHelper.ReadLogFile(pidGuid, fileMaxSize);
            ReadLog(pidGuid, readList);
        }

        private void ManageTempLogFileToSave()
        {
            _threadFileCopied.Abort();
            var pidGuid = _listOnlineVariables[_fileCopiedRow].LocalId.ToString();
            var fileMaxSize = (uint)_listOnlineVariables[_fileCopiedRow].LogMaxSize;
            var pidName = _listOnlineVariables[_fileCopiedRow].Name;

            LogFileHelper.SaveLogFile(_logSaveFileName, pidGuid, fileMaxSize, pidName);
            // SaveFlag is set only after the CSV copy has been written to _logSaveFileName.
            _listOnlineVariables[_fileCopiedRow].SaveFlag = true;
        }

        private void InitializeOnlineVariables()
        {
            // The watches of the previous rebuild are released before their packets are dropped.
            foreach (var watch in _listWatches)
            {
                watch.Release();
            }
            _listWatches.Clear();
            _listOnlineVariables.Clear();

            // Builds one packet per PID. The retained LogStatus watch is always created, and the
            // command, size, sample, flag, file-name, counter and header watches only when logging
            // is enabled.
            foreach (var pid in _listPidControls)
            {
                var variablePacket = new LogOnlineVariablePacket
                {
                    LocalId = pid.MetaObject.ObjectGuid,
                    Name = pid.MetaObject.Name,
                    LogEnabled = pid.LogEnabled,
                    VarLogStatus = GetRetainVariable(pid.MetaObject.Name, "LogStatus", pid.PidIndex)
                };

                if (pid.LogEnabled)
                {
                    variablePacket.VarLogCommand = GetVariable(pid.MetaObject.Name, "LogCommand");
                    variablePacket.VarLogSample = GetVariable(pid.MetaObject.Name, "LogSample");
                    variablePacket.VarLogMaxSize = GetVariable(pid.MetaObject.Name, "LogMaxSize");
                    variablePacket.VarSaveFlag = GetVariable(pid.MetaObject.Name, "SaveFlag");
                    variablePacket.VarFileCopied = GetVariable(pid.MetaObject.Name, "FileCopied");
                    variablePacket.VarTempLogFileName = GetVariable(pid.MetaObject.Name, "TempLogFileName");
                    variablePacket.VarLogRegistersRecorded =
                        GetVariable(pid.MetaObject.Name, "LogRegistersRecorded");

                    // Packet slots 0 to 15 map to the 1-based symbols LogHeader.ID[1] to [16], so
                    // slot 0 reads "LogHeader.ID[1]".
                    for (var i = 0; i < 16; i++)
                    {
                        variablePacket.VarLogPidId(
                            i,
                            GetVariable(pid.MetaObject.Name, "LogHeader.ID[" + (i + 1) + "]"));
                    }
                }
                else
                {
                    // Disabled PIDs get null watches for all of these.
                    variablePacket.VarLogCommand = null;
                    variablePacket.VarLogSample = null;
                    variablePacket.VarLogMaxSize = null;
                    variablePacket.VarSaveFlag = null;
                    variablePacket.VarFileCopied = null;
                    variablePacket.VarTempLogFileName = null;
                    variablePacket.VarLogRegistersRecorded = null;
                    for (var i = 0; i < 16; i++)
                    {
                        variablePacket.VarLogPidId(
                            i,
                            null);
                    }
                }

                teste1 = GetVariable(pid.MetaObject.Name, "TestArray[1]");

                _listOnlineVariables.Add(variablePacket);
            }

            // If any packet is not yet valid, the next tick repeats the whole rebuild.
            _onlineVariablesOk = OnlineListOk();
        }

        private void OnlineOperations()
        {
            if (_listPidControls.Count != 0)
            {
                // The counter indexes _listOnlineVariables and _listPIDLogObject in PID order, so
                // only PID rows are visited here, never Old rows.
                var counter = 0;
                foreach (var pid in _listPidControls)
                {
                    if (_listOnlineVariables[counter].IsPacketOk())
                    {
                        // Persistent settings are pushed once per login, at the first valid
                        // packet.
                        if (!_onlineTest)
                        {
                            _onlineTest = true;
                            LoadPersistentVariables();
                        }

                        // The grid is rebound only when a status actually changes, so unchanged
                        // ticks don't reset the selection.
                        if (_listPIDLogObject[counter].Status != IntToLogStatus(Convert.ToInt16(_listOnlineVariables[counter].LogStatus)))
                        {
                            _listPIDLogObject[counter].Status = IntToLogStatus(Convert.ToInt16(_listOnlineVariables[counter].LogStatus));
                            ItemListChanged();
                        }
                    }
                    counter++;
                }

                // An Old row has no packet, so its enable box is simply cleared.
                if (_listPIDLogObject[CurrentRow].Status != ELogStatus.Old)
                {
                    logEnableCheckBox.Checked = _listOnlineVariables[CurrentRow].LogStatus > 0;
                }
                else
                {
                    logEnableCheckBox.Checked = false;
                }

                UpdateProgressBar();
                ManageCommandButtons();
            }
        }

        private void UpdateLogVariables()
        {
            // The selection is read every tick, so the status display follows whichever row the
            // user picked last.
            CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;

            if (OnlineApplication.IsLoggedIn)
            {
                OnlineOperations();
            }

            UpdateLogDescription();
        }

        private void UpdateLogDescription()
        {
            if (_listPIDLogObject.Count != 0)
            {
                // Loads the row's size and sample into the inputs. If the row is beyond the PIDs
                // and there are no Old rows, it steps back one row and selects nothing when that
                // goes below 0.
                if (_listPidControls.Count >= (_currentRow + 1) || _listPIDLogObject.Count > _listPidControls.Count)
                {
                    // Setting Value here does not reach OnValueChange, which the designer wires to
                    // Click, not to ValueChanged.
                    logMaxSizeNumericUpDown.Value = _listPIDLogObject[_currentRow].FileMaxSize;
                    logSampleNumericUpDown.Value = _listPIDLogObject[_currentRow].Sample;
                    logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid[0, _currentRow];
                }
                else
                {
                    _currentRow--;
                    if (_currentRow > -1)
                    {
                        logMaxSizeNumericUpDown.Value = _listPIDLogObject[_currentRow].FileMaxSize;
                        logSampleNumericUpDown.Value = _listPIDLogObject[_currentRow].Sample;
                        logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid[0, _currentRow];
                    }
                    else
                    {
                        logPIDControllersDataGrid.CurrentCell = null;
                    }
                }
            }
        }

        private void LoadPersistentVariables()
        {
            // Pushes project settings to the controller by index. Enabled PIDs get their size in
            // registers (for example, 2 Kb gives 124) and their sample count.
            var counter = 0;
            foreach (var pid in _listPidControls)
            {
                if (pid.LogEnabled)
                {
                    int value = LogMaxSizeToRegisters(pid.LogFileMaxSize);
                    _listOnlineVariables[counter].LogMaxSize = value;
                    _listOnlineVariables[counter].LogSample = pid.LogSample;
                }

                // Sends Enable when the project enables logging but the controller reports 0 or
                // less. When the project disables it but the controller reports a positive status,
                // that packet's status is set to Disabled.
                if (pid.LogEnabled && _listOnlineVariables[counter].LogStatus <= 0)
                {
                    _listOnlineVariables[counter].LogCommand = Convert.ToInt32(ELogCommand.Enable);
                }
                else if (!pid.LogEnabled && _listOnlineVariables[counter].LogStatus > 0)
                {
                    _listOnlineVariables[counter].LogStatus = Convert.ToInt32(ELogStatus.Disabled);
                }
                counter++;
            }
        }

        #endregion

        #region GUI functions

        private void SetPersistentVariable(object sender)
        {
            PIDControlObject pidToBeModified = GetPidByIndex(CurrentRow);
            PIDControlObject modifiedPid = GetPidControlToModify(pidToBeModified);

            // The sender picks which project field the control's value goes to.
            if (sender == logMaxSizeNumericUpDown)
            {
                modifiedPid.LogFileMaxSize = Convert.ToInt32(logMaxSizeNumericUpDown.Value);
                _listPIDLogObject[CurrentRow].FileMaxSize = modifiedPid.LogFileMaxSize;

            }
            else if (sender == logSampleNumericUpDown)
            {
                if (Convert.ToInt32(logSampleNumericUpDown.Value) != 0)
                {
                    // The sample is turned from milliseconds into a count by integer division. For
                    // example, 750 ms at SampleTime 100 gives 7, so the row then shows 700 ms.
                    var sampleValue = Convert.ToInt32(logSampleNumericUpDown.Value) / modifiedPid.SampleTime;
                    modifiedPid.LogSample = sampleValue;
                }
                else
                {
                    modifiedPid.LogSample = 0;
                }

                CurrentRow = logPIDControllersDataGrid.CurrentRow.Index;
                _listPIDLogObject[CurrentRow].Sample = modifiedPid.LogSample * modifiedPid.SampleTime;
                // Only a sample change rebinds the grid to show the rounded value. A size change
                // is written to the row without rebinding.
                _refreshingBindSource = true;
                RefreshBindingSource();
                logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid.Rows[CurrentRow].Cells[0];
                _refreshingBindSource = false;
            }
            
            // Commits the edit and reloads the list, then updates the record time from the current
            // input values.
            SetPidControl(modifiedPid);
            _listPidControls = PIDConstraintsVerifier.FindPidObjects(_projectHandle);
            logRecordTimeValueLabel.Text = String.Format(CultureInfo.CurrentCulture, "{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";
        }

        private void logPIDControllersDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Skipped while code rebinds or moves the cell, so it only acts on selection changes
            // made by the user.
            if (!_refreshingBindSource)
            {
                CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;

                if (CurrentRow != -1)
                {
                    var pid = GetPidByIndex(CurrentRow);

                    if (pid != null)
                    {
                        // The sample input's minimum and step follow the PID's SampleTime, so the
                        // arrows move in whole samples. Old rows have no PID and get minimum 0 and
                        // step 0.
                        SetMinimumSample(pid);
                        logSampleNumericUpDown.Increment = pid.SampleTime;
                    }
                    else
                    {
                        logSampleNumericUpDown.Minimum = 0;
                        logSampleNumericUpDown.Increment = 0;
                    }
                    logMaxSizeNumericUpDown.Value = _listPIDLogObject[CurrentRow].FileMaxSize;
                    logSampleNumericUpDown.Value  = _listPIDLogObject[CurrentRow].Sample;

                    // Online, the enable box follows the controller status once the packets are
                    // valid. Offline it follows the project's LogEnabled.
                    if (OnlineApplication.IsLoggedIn)
                    {
                        if (_onlineVariablesOk)
                        {
                            if (_listPIDLogObject[CurrentRow].Status != ELogStatus.Old)
                            {
                                logEnableCheckBox.Checked = _listOnlineVariables[CurrentRow].LogStatus > 0;
                            }
                            else
                            {
                                logEnableCheckBox.Checked = false;
                            }
                        }
                    }
                    else
                    {
                        logEnableCheckBox.Checked = pid != null && pid.LogEnabled;
                    }

                    logRecordTimeValueLabel.Text = String.Format(CultureInfo.CurrentCulture, "{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";
                }

                EnableComponents();
            }
        }

        private void SetMinimumSample(PIDControlObject pid)
        {
            // Raises a lower Value to SampleTime before setting the minimum. For example, 200 with
            // SampleTime 500 becomes 500, and 1000 stays 1000.
            if (logSampleNumericUpDown.Value < pid.SampleTime)
            {
                logSampleNumericUpDown.Value = pid.SampleTime;
            }
            
            logSampleNumericUpDown.Minimum = pid.SampleTime;
        }

        #endregion
    }
}
