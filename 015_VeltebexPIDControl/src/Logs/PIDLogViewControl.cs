using Veltebex.PIDControl.Classes.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.LanguageModel;

namespace Veltebex.PIDControl.Logs
{
    public partial class PIDLogViewControl : UserControl
    {

        #region --------- Private Member -----------------------------------

        /// <summary>
        /// Whether the row list was non-empty at the last offline EnableLogDescription pass; a
        /// change from false to true makes that method reload the editors from the selected
        /// controller. It starts true, so the first non-empty pass leaves the editors untouched.
        /// </summary>
        private bool _lastState = true;
        /// <summary>
        /// True once every packet reports IsPacketOk; UpdateLogInfo uses it to choose between
        /// rebuilding the watches and updating from them. Load and the before-logout handler set it
        /// back to false.
        /// </summary>
        private bool _onlineVariablesOk = false;
        /// <summary>
        /// Set while code replaces the binding source or moves the current cell itself, so
        /// SelectionChanged and OnValueChange ignore the events those changes raise.
        /// </summary>
        private bool _refreshingBindSource = false;

        /// <summary>
        /// Set at the end of the Load handler; the online and object event handlers do nothing
        /// until then, because _listPidControls and the rows are filled there.
        /// </summary>
        private bool _viewLoaded = false;

        /// <summary>
        /// The polling thread started after login; it runs until it is aborted before logout or
        /// when this view is closed.
        /// </summary>
        private Thread _logThread = null;
        /// <summary>
        /// The thread started by Read or Save, which checks the FileCopied flag of _fileCopiedRow
        /// once per second.
        /// </summary>
        private Thread _threadFileCopied = null;
        private int _threadLogSample = 500; // Log time sample
        private int _threadFileCopiedSample = 1000; // Log time sample
        /// <summary>
        /// Backing field of CurrentRow; several methods read it directly and so bypass the clamping
        /// done in the getter.
        /// </summary>
        private int _currentRow;
        /// <summary>
        /// Row captured when Read or Save was pressed, so the copy thread keeps watching that
        /// packet even if the grid selection changes meanwhile.
        /// </summary>
        private int _fileCopiedRow;
        
        /// <summary>
        /// Target path chosen in the save dialog; ManageTempLogFileToSave writes the converted log
        /// there.
        /// </summary>
        private string _logSaveFileName = null;

        /// <summary>
        /// Handle of the primary project, captured on load and passed to every
        /// PIDConstraintsVerifier.FindPidObjects call.
        /// </summary>
        private int _projectHandle;
        /// <summary>
        /// Cached online application for the active application; _triedInstance stops the
        /// OnlineApplication getter from looking it up a second time.
        /// </summary>
        private IOnlineApplication13 _onlineApplication;
        private Boolean _triedInstance;

        /// <summary>
        /// One packet of online watches per controller, in the same order as _listPidControls;
        /// empty until the first polling tick after login.
        /// </summary>
        private List<LogOnlineVariablePacket> _listOnlineVariables;
        /// <summary>
        /// Rows bound to the grid: one per controller in _listPidControls order, followed by any
        /// rows with status Old.
        /// </summary>
        private List<PIDLogObject> _listPIDLogObject;
        private List<PIDControlObject> _listPidControls;
        /// <summary>
        /// File name read by the Find predicate in GetListOfOldLogFiles, set before each search.
        /// </summary>
        private string _findFileName;
        /// <summary>
        /// Holds the "TestArray[1]" watch created in InitializeOnlineVariables; each controller's
        /// pass overwrites it.
        /// </summary>
        private IOnlineVariable teste1;
        /// <summary>
        /// Every OnlineVariable adds itself here in its constructor, so InitializeOnlineVariables
        /// can release all watches of the previous build before creating new ones.
        /// </summary>
        private List<OnlineVariable> _listWatches = new List<OnlineVariable>();
        /// <summary>
        /// Makes LoadPersistentVariables run once per login, on the first tick that finds a
        /// complete packet; cleared before logout.
        /// </summary>
        private bool _onlineTest = false;

        #endregion

        #region  --------- Event Handling -----------------------------------

        /// <summary>
        /// Signature of OnReadLog handlers; LogEventArgs carries the controller's object guid as a
        /// string and the samples read from the log file.
        /// </summary>
        public delegate void ReadLogHandler(object sender, LogEventArgs e);

        /// <summary>
        /// Static, so a subscriber receives log reads from every instance of this control; raised
        /// by ReadLog after a Read has copied the file.
        /// </summary>
        public static event ReadLogHandler OnReadLog;

        #endregion

        #region ----------- Constructor ----------------------------------

        /// <summary>
        /// Builds the controls, applies localized texts, creates the row and packet lists, and
        /// subscribes to frame, online and object events that OnFrameViewClosed removes again.
        /// </summary>
        public PIDLogViewControl()
        {

            InitializeComponent();

            InitializeComponentLocaleInfo();

            _listPIDLogObject = new List<PIDLogObject>();
            _listOnlineVariables = new List<LogOnlineVariablePacket>(); 

            // Sets the maximum log file size in base 1024.
            logMaxSizeNumericUpDown.Maximum = 1024 * 3;

            // Subscribe to "OnFrameViewClosed", "OnAfterApplicationLogin", and etc.
            AP.Deps.Engine.Frame.ViewClosed += new ViewEventHandler(OnFrameViewClosed);
            // Login starts the polling thread, before-logout aborts it, and after-logout rebuilds
            // rows with status Offline.
            AP.Deps.OnlineMgr.AfterApplicationLogin += new AfterApplicationLoginEventHandler(OnAfterApplicationLogin);
            AP.Deps.OnlineMgr.BeforeApplicationLogout += new BeforeApplicationLogoutEventHandler(OnBeforeApplicationLogout);
            AP.Deps.OnlineMgr.AfterApplicationLogout += new AfterApplicationLogoutEventHandler(OnAfterApplicationLogout);

            // Added and removed objects rebuild the rows only while offline, renamed objects
            // always rebuild them.
            AP.Deps.ObjectMgr.ObjectAdded += new ObjectEventHandler(OnObjectAdded);
            AP.Deps.ObjectMgr.ObjectRenamed += new ObjectRenamedEventHandler(OnObjectRenamed);
            AP.Deps.ObjectMgr.ObjectRemoved += new ObjectRemovedEventHandler(OnObjectRemoved);
        }

        #endregion

        #region --------- Operations - EventHandler - OptionChanged -----------------------

        /// <summary>
        /// After logout the offline editors are enabled again and the rows are rebuilt, which marks
        /// each controller Offline.
        /// </summary>
        private void OnAfterApplicationLogout(object sender, OnlineEventArgs e)
        {
            EnableComponents();
            RefreshPidList();
        }

        /// <summary>
        /// Aborts the polling thread and clears both flags, so the next login rebuilds the watches
        /// and loads the persistent variables again.
        /// </summary>
        private void OnBeforeApplicationLogout(object sender, OnlineCancelEventArgs e)
        {
            if (_viewLoaded == true)
            {
                if (_logThread != null && _logThread.IsAlive)
                {
                    _logThread.Abort();
                    _logThread = null;
                }
                _onlineTest = false;
                _onlineVariablesOk = false;
            }
        }

        /// <summary>
        /// Runs only offline and after Load, and reloads the controller list so a newly added PID
        /// object gets a row.
        /// </summary>
        private void OnObjectAdded(object sender, EventArgs e)
        {
            if (!OnlineApplication.IsLoggedIn && _viewLoaded == true)
            {
                RefreshPidList();
            }
        }

        /// <summary>
        /// Rebuilds the rows so the grid shows the new object name; unlike add and remove this also
        /// runs while logged in.
        /// </summary>
        private void OnObjectRenamed(object sender, ObjectRenamedEventArgs e)
        {
            if (_viewLoaded == true)
                RefreshPidList();
        }

        /// <summary>
        /// Runs only offline and after Load; RefreshPidList moves the selection up if the removed
        /// controller was the last row.
        /// </summary>
        private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            if (!OnlineApplication.IsLoggedIn && _viewLoaded == true)
            {
                RefreshPidList();
            }
        }

        /// <summary>
        /// The condition tests the value assigned, not the clamped getter, so with no grid row
        /// selected (-1) the checkbox is simply unchecked again. Inside the branch CurrentRow is
        /// read through the getter, which clamps it to the row count.
        /// </summary>
        private void logEnableCheckBox_Click(object sender, EventArgs e)
        {
            if ((CurrentRow = (logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1)) != -1)
            {
                // Updates the row first, then the PID object itself, then the enabled state of the
                // editors that depend on the checkbox.
                _listPIDLogObject[CurrentRow].Enabled = this.logEnableCheckBox.Checked;
                InsertLogCode(this.logEnableCheckBox.Checked);
                EnableComponents();
            }
            else
            {
                this.logEnableCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Gets a modifiable copy of the selected controller, sets LogEnabled, calls
        /// GetLanguageModel on it, commits it, and reloads _listPidControls so later index lookups
        /// see the committed objects.
        /// </summary>
        private void InsertLogCode(bool logCode)
        {
            PIDControlObject actualPid = GetPidByIndex(CurrentRow);
            PIDControlObject pid = GetPidControlToModify(actualPid);

            pid.LogEnabled = logCode;
            pid.GetLanguageModel();
            SetPidControl(pid);
            _listPidControls = PIDConstraintsVerifier.FindPidObjects(_projectHandle);
        }

        // Returns a pid in a determined index after searching list of pids.
        private PIDControlObject GetPidByIndex(int pidIndex)
        {
            // Walks the enumeration counting positions; returns null for a negative index or one
            // past the last controller, which is the case for rows with status Old.
            int i = 0;
            foreach (PIDControlObject pid in _listPidControls)
            {
                if (i++ == pidIndex)
                    return pid;
            }
            return null;
        }

        /// <summary>
        /// Writes the Delete command code into the selected packet; SendLogCommand skips rows with
        /// status Old.
        /// </summary>
        private void logDeleteButton_Click(object sender, EventArgs e)
        {
            SendLogCommand(Convert.ToInt32(ELogCommand.Delete));
        }

        /// <summary>
        /// Asks the device to convert the selected log (ReadToCsv) into a temporary file, then
        /// starts a thread that waits for FileCopied and writes the result to the chosen path.
        /// </summary>
        private void logSaveButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.Filter = Properties.Resources.saveLogFile_Filter;
            sfd.Title = Properties.Resources.saveLogFile_Title;
            // A cancelled dialog leaves FileName empty, which the check below uses to skip the
            // whole request.
            sfd.ShowDialog();

            if (sfd.FileName != "")
            {
                // Temporary file in the user's documents folder, named after the controller's
                // object guid with the .pidlog extension, and handed to the device through
                // TempLogFileName.
                string tempLogFileName = LogFileHelper.MyDocumentsPath() + "\\" + _listOnlineVariables[_currentRow].LocalId.ToString() + ".pidlog";

                // Both flags are cleared before the command is sent, so the copy thread reacts
                // only to a copy that finishes after this request.
                _listOnlineVariables[_currentRow].SaveFlag = false;
                _listOnlineVariables[_currentRow].FileCopied = false;
                _listOnlineVariables[_currentRow].TempLogFileName = tempLogFileName;
                _fileCopiedRow = _currentRow;
                // Ends any earlier wait so only one thread polls _fileCopiedRow.
                StopFileCopiedThread();
                // FileCopiedFlag later compares the packet's command with ReadToCsv to choose
                // saving over charting.
                SendLogCommand(Convert.ToInt32(ELogCommand.ReadToCsv));

                // Stored before the thread starts; the thread first checks after one second.
                _logSaveFileName = sfd.FileName;
                _threadFileCopied = new Thread(new ThreadStart(FileCopiedThreadMethod));
                _threadFileCopied.IsBackground = true;
                _threadFileCopied.Start();
            }
        }

        /// <summary>
        /// One button cycles the log: an Absent log gets Create, a Stopped log gets Start, a
        /// Recording log gets Stop; Disabled and Uploading send nothing.
        /// </summary>
        private void logStartButton_Click(object sender, EventArgs e)
        {
            if (_listOnlineVariables[_currentRow].IsPacketOk() == true)
            {
                ELogStatus logStatus = IntToLogStatus(Convert.ToInt32(_listOnlineVariables[_currentRow].LogStatus));
                if (logStatus == ELogStatus.Absent)
                    SendLogCommand(Convert.ToInt32(ELogCommand.Create));
                else if (logStatus == ELogStatus.Stopped)
                {

                    // WriteLogPidId is called on the packet before the Start command is written,
                    // so it comes first.
                    _listOnlineVariables[_currentRow].WriteLogPidId();
                    SendLogCommand(Convert.ToInt32(ELogCommand.Start));
                }
                else if (logStatus == ELogStatus.Recording)
                    SendLogCommand(Convert.ToInt32(ELogCommand.Stop));
            }
        }

        /// <summary>
        /// Logs in if needed, then asks the device asynchronously for the entries of its "."
        /// directory; CompleteGetDirectoryInfo runs when the listing arrives.
        /// </summary>
        private void GetDirectoryInfo()
        {
            IProject primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
            IOnlineApplication11 onlineApp = AP.Deps.OnlineMgr.GetApplication(primaryProject.ActiveApplication) as IOnlineApplication11;

            if (!onlineApp.IsLoggedIn)
                onlineApp.Login(false);

            IOnlineDevice10 onlineDevice = onlineApp.OnlineDevice as IOnlineDevice10;
            if (onlineDevice != null)
            {
                IDirectoryFunctionService directoryService = onlineDevice.CreateDirFunctionService();
                directoryService.BeginGetDirectoryInfos(new AsyncCallback(CompleteGetDirectoryInfo), directoryService, ".", true);
            }
        }

        /// <summary>
        /// Runs on the callback thread; keeps entries whose name contains ".pidlog" anywhere, then
        /// posts the comparison with the controller list to the UI thread, since it touches
        /// _listPidControls and the binding source.
        /// </summary>
        private void CompleteGetDirectoryInfo(IAsyncResult result)
        {
             IDirInfo[] dire = ((IDirectoryFunctionService)result.AsyncState).EndGetDirectoryInfo(result);
            List<CpuLogFileInfo> listLogFiles = new List<CpuLogFileInfo>();
            for (int i = 0; i < dire.Length; i++)
            {
                
                if (dire[i].Name.Contains(".pidlog"))
                {
                    listLogFiles.Add(new CpuLogFileInfo(dire[i].Name, dire[i].GetFileSize()));
                }
            }
            BeginInvoke((MethodInvoker)(() =>
            {
                List<CpuLogFileInfo> listOldLogFiles = GetListOfOldLogFiles(listLogFiles);
                AddOldFilesToPidLogObjectList(listOldLogFiles);
            }));
        }

        /// <summary>
        /// Appends one row with status Old per orphaned file, with max size 1, sample 0 and logging
        /// off, then rebinds under the _refreshingBindSource guard; a null list changes nothing.
        /// </summary>
        private void AddOldFilesToPidLogObjectList(List<CpuLogFileInfo> listOldLogFiles)
        {
            if (listOldLogFiles != null)
            {
                PIDLogObject item;
                int i = 0;
                foreach (CpuLogFileInfo dire in listOldLogFiles)
                {
                    item = new PIDLogObject();

                    item.Name = listOldLogFiles[i].FileName;
                    item.FileMaxSize = 1;
                    item.Sample = 0;
                    item.Enabled = false;
                    item.Status = ELogStatus.Old;
                    _listPIDLogObject.Add(item);
                    i++;

                }
                _refreshingBindSource = true;
                PIDLogObjectBindingSource.DataSource = _listPIDLogObject;
                CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
                // The maximum is set again after rebinding, to 3072 Kb, the same value the
                // constructor and Load use.
                logMaxSizeNumericUpDown.Maximum = 1024 * 3;
                _refreshingBindSource = false;
            }
        }

        /// <summary>
        /// Returns the files whose name equals no controller's object name exactly, or null when
        /// the input is empty or every file matched a controller.
        /// </summary>
        private List<CpuLogFileInfo> GetListOfOldLogFiles(List<CpuLogFileInfo> listLogFiles)
        {
            if (listLogFiles.Count == 0)
                return null;

            List<CpuLogFileInfo> listOldLogFiles = null;
            
            int i = 0;
            foreach (CpuLogFileInfo dire in listLogFiles)
            {
                // The predicate reads the field, so it must be set before each Find call.
                _findFileName = dire.FileName;
                PIDControlObject auxPID = _listPidControls.Find(
                            delegate (PIDControlObject pid)
                            {
                                return pid.MetaObject.Name == _findFileName;
                            }
                        );
                
                if (auxPID == null)
                {
                    if (listOldLogFiles == null)
                        listOldLogFiles = new List<CpuLogFileInfo>();
                    listOldLogFiles.Add(listLogFiles[i]);
                    
                }
                i++;
            }
            return listOldLogFiles;
        }

        /// <summary>
        /// Same request as Save without the dialog: ReadToScreen asks for the copy, and when
        /// FileCopied is set the file is read and passed to OnReadLog subscribers for charting.
        /// </summary>
        private void logReadButton_Click(object sender, EventArgs e)
        {

            
            string tempLogFileName = LogFileHelper.MyDocumentsPath() + "\\" + _listOnlineVariables[_currentRow].LocalId.ToString() + ".pidlog";
            _listOnlineVariables[_currentRow].SaveFlag = false;
            _listOnlineVariables[_currentRow].FileCopied = false;
            _listOnlineVariables[_currentRow].TempLogFileName = tempLogFileName;
            _fileCopiedRow = _currentRow;
            StopFileCopiedThread();
            SendLogCommand(Convert.ToInt32(ELogCommand.ReadToScreen));
            
            _threadFileCopied = new Thread(new ThreadStart(FileCopiedThreadMethod));
            _threadFileCopied.IsBackground = true;
            _threadFileCopied.Start();
        }

        /// <summary>
        /// Reloads the controllers and rebuilds every row, dropping rows with status Old; while
        /// logged in the status is left at the PIDLogObject default until OnlineOperations sets it
        /// from the device.
        /// </summary>
        private void RefreshPidList()
        {
            _listPidControls = PIDConstraintsVerifier.FindPidObjects(_projectHandle);
            CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
            _listPIDLogObject.Clear();

            PIDLogObject item;
            foreach (PIDControlObject pid in _listPidControls)
            {
                item = new PIDLogObject();
                item.Name = pid.MetaObject.Name;
                item.FileMaxSize = pid.LogFileMaxSize;
                // The stored log sample is a multiple of the controller's sample time, e.g.
                // LogSample 5 with SampleTime 100 shows 500 ms.
                item.Sample = pid.LogSample * pid.SampleTime; // Convert to millisecond
                item.Enabled = pid.LogEnabled;
                if (!OnlineApplication.IsLoggedIn)
                    item.Status = ELogStatus.Offline;
                _listPIDLogObject.Add(item);
            }

            // Taken before rebinding. If the list has shrunk below it, the selection moves to the
            // last row.
            int lastRow = (logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index :0);
            // Keeps SelectionChanged from reacting to the rebinding and to the current-cell moves
            // below.
            _refreshingBindSource = true;

            RefreshBindingSource();

            EnableLogDescription();
            if (_listPIDLogObject.Count == 0)
                return;

            // Example: the selection was row 4 and only 3 rows remain, so the last row, 2, is
            // selected.
            if (_listPIDLogObject.Count - 1 < lastRow)
                logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid.Rows[_listPIDLogObject.Count - 1].Cells[0];
            else
                logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid.Rows[lastRow].Cells[0];
            _refreshingBindSource = false;


        }

        /// <summary>
        /// Used only offline: with no rows the editors are zeroed with minimum 0; when rows appear
        /// again they are reloaded once from the selected controller.
        /// </summary>
        private void EnableLogDescription()
        {
            // Log is disabled in online mode.
            if (!this.OnlineApplication.IsLoggedIn)
            {
                bool logFlag = _listPIDLogObject.Count != 0;
                EnableOfflineComponents();
                if (!logFlag)
                {
                    _lastState = logFlag;
                    this.logEnableCheckBox.Checked = false;
                    // The record time label is computed from the editor values before they are set
                    // to zero.
                    logRecordTimeValueLabel.Text = string.Format("{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";

                    logMaxSizeNumericUpDown.Minimum = 0;
                    logMaxSizeNumericUpDown.Value = 0;

                    logSampleNumericUpDown.Minimum = 0;
                    logSampleNumericUpDown.Value = 0;
                }
                else
                {
                    if (_lastState == false)
                    {
                        // Reads the controller at CurrentRow, which the getter clamps to the row
                        // count.
                        this.logEnableCheckBox.Checked = _listPidControls[CurrentRow].LogEnabled;

                        logMaxSizeNumericUpDown.Minimum = 1;
                        logMaxSizeNumericUpDown.Value = 1;

                        // The sample editor may not go below the controller's own sample time.
                        logSampleNumericUpDown.Minimum = _listPidControls[CurrentRow].SampleTime;
                        logSampleNumericUpDown.Value = _listPIDLogObject[CurrentRow].Sample;
                        logRecordTimeValueLabel.Text = string.Format("{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";

                        _lastState = logFlag;
                    }
                    // While any row exists the max size stays at least 1 Kb.
                    logMaxSizeNumericUpDown.Minimum = 1;
                }
            }
        }

        /// <summary>
        /// Wired in the designer to the Click event of both numeric editors, so it runs when the
        /// user clicks an editor, including its arrows.
        /// </summary>
        private void OnValueChange(object sender, EventArgs e)
        {
            // Validates the user input and change the value
            // in PID Source code.
            if (!this.OnlineApplication.IsLoggedIn && !_refreshingBindSource)
            { 
                SetPersistentVariable(sender);
            }
        }

        /// <summary>
        /// Captures the project handle, builds Offline rows for all controllers and binds them; if
        /// already logged in it runs the login handler directly to start polling, then sets the
        /// editors and buttons.
        /// </summary>
        private void PIDLogViewControl_Load(object sender, EventArgs e)
        {
            _projectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
            _listPidControls = PIDConstraintsVerifier.FindPidObjects(_projectHandle);
            _listPIDLogObject.Clear();

            PIDLogObject item;
            foreach (PIDControlObject pid in _listPidControls)
            {
                item = new PIDLogObject();
                item.Name = (pid.MetaObject.Name);
                item.FileMaxSize = pid.LogFileMaxSize;
                item.Sample = pid.LogSample * pid.SampleTime; // Convert to millisecond
                item.Enabled = pid.LogEnabled;
                item.Status = ELogStatus.Offline;
                _onlineVariablesOk = false;
                _listPIDLogObject.Add(item);
            }
            PIDLogObjectBindingSource.DataSource = this._listPIDLogObject;
            CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
            logMaxSizeNumericUpDown.Maximum = 1024 * 3;
            // Set before the login handler is called, since that handler does nothing while this
            // flag is false.
            _viewLoaded = true;
            if (OnlineApplication.IsLoggedIn)
                OnAfterApplicationLogin(null, null);
            EnableLogDescription();
            EnableComponents();
        }

        /// <summary>
        /// Starts polling only when no poll thread is alive and at least one controller exists,
        /// then requests the device directory to find orphaned log files.
        /// </summary>
        private void OnAfterApplicationLogin(object sender, OnlineEventArgs e)
        {
            // Turn on the logger, when the logic application login the runtime.
            if (_viewLoaded == true)
            {
                EnableComponents();
                if (_logThread == null || !_logThread.IsAlive)
                {
                    if( _listPidControls.Count > 0 )
                    {
                        // IsBackground is not set, so this is a foreground thread; it ends only
                        // through Abort.
                        _logThread = new Thread(new ThreadStart(LogThreadMethod));
                        _logThread.Start();
                    }
                }
                GetDirectoryInfo();
                
            } 
        }

        private void OnFrameViewClosed(object sender, ViewEventArgs e)
        {
            // OnFrameViewClosed fires for every closed view; only this control's own view stops
            // polling.
            if (e.View != null && e.View.Control == this && _logThread != null && _logThread.IsAlive)
            {
                _logThread.Abort();
                _logThread = null;
            }
            // Closing this view ends what its constructor subscribed to, so no later login starts its poll again.
            if (e.View != null && e.View.Control == this)
            {
                StopFileCopiedThread();
                // Removing with a new delegate works because delegates compare equal when target
                // and method match.
                AP.Deps.Engine.Frame.ViewClosed -= new ViewEventHandler(OnFrameViewClosed);
                AP.Deps.OnlineMgr.AfterApplicationLogin -= new AfterApplicationLoginEventHandler(OnAfterApplicationLogin);
                AP.Deps.OnlineMgr.BeforeApplicationLogout -= new BeforeApplicationLogoutEventHandler(OnBeforeApplicationLogout);
                AP.Deps.OnlineMgr.AfterApplicationLogout -= new AfterApplicationLogoutEventHandler(OnAfterApplicationLogout);
                AP.Deps.ObjectMgr.ObjectAdded -= new ObjectEventHandler(OnObjectAdded);
                AP.Deps.ObjectMgr.ObjectRenamed -= new ObjectRenamedEventHandler(OnObjectRenamed);
                AP.Deps.ObjectMgr.ObjectRemoved -= new ObjectRemovedEventHandler(OnObjectRemoved);
            }
        }
       
        #endregion
        #region --------- Properties ------------------------------

        /// <summary>
        /// Getter clamps the stored value to the rows: 7 with 5 rows gives 4, any value with no
        /// rows gives -1, and -1 with rows gives 0; the setter stores the value unchecked.
        /// </summary>
        private int CurrentRow
        {
            get
            {
                // Max Value Constrain.
                if ((_currentRow != -1) && ((_currentRow + 1) > _listPIDLogObject.Count))
                    _currentRow = _listPIDLogObject.Count - 1;

                // Min Value Constrain.
                if (_listPIDLogObject.Count == 0)
                    _currentRow = -1;
                else if ((_currentRow == -1) && (_listPIDLogObject.Count != 0))
                    _currentRow = 0;
                return _currentRow;
            }
            set
            {
                _currentRow = value;
            }
        }

        /// <summary>
        /// Looks up the active application once; if that lookup or cast gives null, the getter
        /// keeps returning null without trying again.
        /// </summary>
        private IOnlineApplication13 OnlineApplication
        {
            get
            {
                // try to get the instance
                if (_onlineApplication == null && !_triedInstance)
                {
                    // Get the current project
                    IProject primaryProject = AP.Deps.Engine.Projects.PrimaryProject;

                    _onlineApplication = AP.Deps.OnlineMgr.GetApplication(primaryProject.ActiveApplication) as IOnlineApplication13;
                    _triedInstance = true;
                }

                return _onlineApplication;
            }
        }

        #endregion
        #region ----------- Methods ----------------------------

        /// <summary>
        /// Raises the static OnReadLog with the controller guid and samples; nothing happens when
        /// no handler is attached.
        /// </summary>
        private void ReadLog(string pidGuid, List<ChartSamplePacket> list)
        {
            var e = new LogEventArgs(pidGuid, list);
            if (OnReadLog != null)
                OnReadLog(this, e);
        }

        /// <summary>
        /// Applies resource texts over the designer texts. With the designer defaults (max size 1,
        /// sample 0) the record time label shows "0 s".
        /// </summary>
        private void InitializeComponentLocaleInfo()
        {   
            nameDataGridViewTextBoxColumn.HeaderText = Properties.Resources.Name_Text;
            statusDataGridViewTextBoxColumn.HeaderText = Properties.Resources.Status_Text;
            sampleDataGridViewTextBoxColumn.HeaderText = Properties.Resources.Sample_Text;
            logStartButton.Text = Properties.Resources.logCreateFile_Text;
            logDeleteButton.Text = Properties.Resources.Delete_Text;
            logSaveButton.Text = Properties.Resources.SaveLink_Text;
            logReadButton.Text = Properties.Resources.Read_Text;
            kbLabel.Text = Properties.Resources.KB_Text;
            msLabel.Text = Properties.Resources.Milliseconds_Text;
            logMaxSizeLabel.Text = Properties.Resources.LogMaxSizeLabel_Text;
            logSampleLabel.Text = Properties.Resources.LogSampleLabel_Text;
            logFileSizeLabel.Text = Properties.Resources.LogFileSizeLabel_Text;
            logRecordTimeLabel.Text = Properties.Resources.LogRecordTimeLabel_Text;
            logPercentageLabel.Text = "0%";
            logRecordTimeValueLabel.Text = string.Format("{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";
            logEnableCheckBox.Text = Properties.Resources.LogEnableCheckBox_Text;
            logEnableCheckBox.Text = Properties.Resources.LogEnableCheckBox_Text;
            logDescriptionGroupBox.Text = Properties.Resources.LogDescriptionGroupBox_Text;
        }

        /// <summary>
        /// Enables online buttons and offline editors from the login state, the checkbox and the
        /// selected row.
        /// </summary>
        private void EnableComponents()
        {
            EnableOnLineComponents();
            EnableOfflineComponents();
        }

        /// <summary>
        /// The button panel is enabled only while logged in, and then when logging is on for the
        /// selected row or the row is Old, so an orphaned file can still be deleted.
        /// </summary>
        private void EnableOnLineComponents()
        {
            buttonsFlowLayout.Enabled = ((this.OnlineApplication.IsLoggedIn && this.logEnableCheckBox.Checked) ||
                                        (this.OnlineApplication.IsLoggedIn && CurrentRow != -1 && _listPIDLogObject[CurrentRow].Status == ELogStatus.Old));
        }

        /// <summary>
        /// The checkbox is editable only offline; the numeric editors and record time additionally
        /// need the checkbox checked.
        /// </summary>
        private void EnableOfflineComponents()
        {
            logEnableCheckBox.Enabled = !this.OnlineApplication.IsLoggedIn;
            this.logMaxSizeNumericUpDown.Enabled = (!this.OnlineApplication.IsLoggedIn && this.logEnableCheckBox.Checked);
            this.logSampleNumericUpDown.Enabled = (!this.OnlineApplication.IsLoggedIn && this.logEnableCheckBox.Checked);
            this.logRecordTimeValueLabel.Enabled = (!this.OnlineApplication.IsLoggedIn && this.logEnableCheckBox.Checked);
        }

        /// <summary>
        /// Number of 16-byte records that fit after the estimated overhead, times the sample
        /// period. Example: 1 Kb and 500 ms give 1024 - 72 = 952, 952 / 16 = 59.5, plus 1 is 60.5,
        /// times 500 is 30250 ms.
        /// </summary>
        private ulong RecordTimeMilliseconds(int maxFileSize, int sample)
        {
            int estimatedHeaderSize = 56; // According to PID_LOG.
            int singleLogSize = 16; // According to PID_LOG.
            return (ulong)(((Convert.ToDouble((maxFileSize * 1024) - (estimatedHeaderSize + singleLogSize)) / singleLogSize) + 1) * sample);
        }

        /// <summary>
        /// Example: 30250 ms gives 30.25, which the "0.##" format shows as "30.25 s".
        /// </summary>
        private double RecordTimeSeconds(int maxFileSize, int sample)
        {
            return Convert.ToDouble(RecordTimeMilliseconds(maxFileSize, sample)) / 1000;
        }

        /// <summary>
        /// Maps device codes 0 to 4 to statuses; any other code, including negative ones, maps to
        /// Disabled. Old and Offline never come from here.
        /// </summary>
        private ELogStatus IntToLogStatus(int logStatus)
        {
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

        /// <summary>
        /// Converts Kb to the number of 16-byte records after a 56-byte header. Example: 1 Kb gives
        /// (1024 - 56) / 16 = 60.5, and Convert.ToInt32 rounds halves to even, so 60.
        /// </summary>
        private int LogMaxSizeToRegisters(int maxSize)
        {
            return Convert.ToInt32(Convert.ToDouble((maxSize * 1024) - 56) / 16);
        }

        #endregion
        #region -------- Variable Communication Methods -----------------
        /// <summary>
        /// Builds "POU.variable" with invariant formatting and creates a watch for it; any
        /// exception in the lookup, the watch creation or the wrapper's constructor yields null.
        /// </summary>
        public IOnlineVariable GetVariable(string pouName, string varName)
        {
            // Construct the full variable name
            string name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", pouName, varName);

            try
            {
                IVarRef varRef = AP.Deps.LanguageModelMgr.GetVarReference(OnlineApplication.ApplicationGuid, name);

                // Check weather the watch was created
                IOnlineVarRef2 onlineVarRef = AP.Deps.OnlineMgr.CreateWatch(varRef) as IOnlineVarRef2;
                return new OnlineVariable(this, onlineVarRef);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as GetVariable for an array element, e.g. pouName "PID1", varName "LogStatus" and
        /// index 3 give "PID1.LogStatus[3]".
        /// </summary>
        public IOnlineVariable GetRetainVariable(string pouName, string varName, int pidIndex)
        {
            // Construct the full variable name
            string name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}[{2}]", pouName, varName, pidIndex);

            try
            {
                IVarRef varRef = AP.Deps.LanguageModelMgr.GetVarReference(OnlineApplication.ApplicationGuid, name);

                // Check weather the watch was created
                IOnlineVarRef2 onlineVarRef = AP.Deps.OnlineMgr.CreateWatch(varRef) as IOnlineVarRef2;
                return new OnlineVariable(this, onlineVarRef);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the prepared value, then processes window messages ten times with 20 ms pauses,
        /// so the caller waits about 200 ms while the UI keeps responding.
        /// </summary>
        private void WriteVariable(OnlineVariable var)
        {
            OnlineApplication.WriteVariables(new IOnlineVarRef[] { var.OnlineVarRef});
            for (int i = 0; i < 10; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Returns the object itself when it is already open for modification, otherwise a
        /// modifiable copy from the object manager; changes take effect only after SetPidControl.
        /// </summary>
        private PIDControlObject GetPidControlToModify(PIDControlObject pid)
        {
            if (!pid.MetaObject.IsToModify)
                return (PIDControlObject)AP.Deps.ObjectMgr.GetObjectToModify(pid.MetaObject.ProjectHandle, pid.MetaObject.ObjectGuid).Object;
           
            return pid;
        }

        /// <summary>
        /// Commits only objects that are open for modification.
        /// </summary>
        private void SetPidControl(PIDControlObject pid)
        {
            if (pid.MetaObject.IsToModify)
                AP.Deps.ObjectMgr.SetObject(pid.MetaObject, true, null);
        }

        #endregion
        #region -------- On Line Methods ------------------------------

        /// <summary>
        /// Wraps one online watch: forwards its Changed event, reads its value only in the Good
        /// state, and writes through PreparedValue and the control's WriteVariable.
        /// </summary>
        public class OnlineVariable : IOnlineVariable
        {
            private IOnlineVarRef2 _varRef;
            private PIDLogViewControl _pidLogView;

            public OnlineVariable(PIDLogViewControl pidLogView, IOnlineVarRef2 onlineVarRef)
            {
                _pidLogView = pidLogView;
                _varRef = onlineVarRef;
                // Registering with the owning control lets InitializeOnlineVariables release this
                // watch on the next rebuild.
                onlineVarRef.Changed += new OnlineVarRefEventHandler(onlineVarRef_Changed);
                pidLogView._listWatches.Add(this);
            }

            /// <summary>
            /// Unsubscribes and releases the watch but stays in _listWatches;
            /// InitializeOnlineVariables clears that list after releasing all of them.
            /// </summary>
            public void Release()
            {
                _varRef.Changed -= new OnlineVarRefEventHandler(onlineVarRef_Changed);
                _varRef.Release();
            }

            void onlineVarRef_Changed(IOnlineVarRef varRef)
            {
                if (Changed != null)
                {
                    // Throw the changed event
                    Changed(this, EventArgs.Empty);
                }
            }

            public event EventHandler Changed;

            /// <summary>
            /// Null while the watch is missing or not in the Good state, so readers must allow for
            /// null.
            /// </summary>
            public object Value
            {
                get
                {
                    // Return the value of the declaration
                    if (_varRef == null || _varRef.State != VarRefState.Good)
                        return null;

                    return _varRef.Value;
                }
                set
                {
                    // Change the value
                    if (_varRef != null)
                    {
                        // Setting the value blocks the calling thread for about 200 ms in
                        // WriteVariable.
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
        }

        /// <summary>
        /// Writes the command only if a row is selected, the row is not Old, packets exist and the
        /// selected packet is complete. Old rows come after the controllers and have no packet, so
        /// that check must come before the packet is indexed.
        /// </summary>
        private void SendLogCommand(int command)
        {
            if (_currentRow != -1)
                if (_listPIDLogObject[CurrentRow].Status != ELogStatus.Old)
                    if (_listOnlineVariables.Count != 0)
                        if (_listOnlineVariables[_currentRow].IsPacketOk() == true)
                        {
                            _listOnlineVariables[_currentRow].LogCommand = command;
                        }
        }


        #endregion

        #region -------- Design Methods ------------------------------

        /// <summary>
        /// While logged in, rebinds so the grid shows changed statuses, then puts the current cell
        /// back on the selected row under the guard.
        /// </summary>
        private void ItemListChanged()
        {
            if (OnlineApplication.IsLoggedIn)
            {
                CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
                if (CurrentRow != -1)
                {
                    _refreshingBindSource = true;
                    RefreshBindingSource();
                    logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid.Rows[CurrentRow].Cells[0];
                    _refreshingBindSource = false;
                }
            }
        }

        /// <summary>
        /// Assigning the type and then the list again makes the binding source take the list anew,
        /// so the grid shows changed row values.
        /// </summary>
        private void RefreshBindingSource()
        {
            PIDLogObjectBindingSource.DataSource = typeof(PIDLogObject);
            PIDLogObjectBindingSource.DataSource = _listPIDLogObject;
        }

        /// <summary>
        /// Sets the four buttons from the selected packet's device status: Stopped enables all,
        /// Recording only Stop, Absent only Create, Disabled and Uploading none. For an Old row
        /// only Delete is enabled.
        /// </summary>
        private void ManageCommandButtons()
        {
            if (_currentRow != -1 && _listPIDLogObject[CurrentRow].Status != ELogStatus.Old && _listOnlineVariables[_currentRow].IsPacketOk() == true)
            {
                ELogStatus logStatus = IntToLogStatus(Convert.ToInt32(_listOnlineVariables[_currentRow].LogStatus));
                switch (logStatus)
                {
                    case ELogStatus.Disabled:
                        logStartButton.Enabled = false;
                        logStartButton.Text = Properties.Resources.logCreateFile_Text;

                        logDeleteButton.Enabled = false;
                        logReadButton.Enabled = false;
                        logSaveButton.Enabled = false;
                        break;

                    case ELogStatus.Stopped:
                        logStartButton.Text = Properties.Resources.StartButton_Text;
                        logStartButton.Enabled = true;

                        logDeleteButton.Enabled = true;
                        logReadButton.Enabled = true;
                        logSaveButton.Enabled = true;
                        break;

                    case ELogStatus.Recording:
                        logStartButton.Text = Properties.Resources.logStop_Text;
                        logStartButton.Enabled = true;

                        logDeleteButton.Enabled = false;
                        logReadButton.Enabled = false;
                        logSaveButton.Enabled = false;
                        break;

                    case ELogStatus.Uploading:
                        logStartButton.Enabled = false;

                        logDeleteButton.Enabled = false;
                        logReadButton.Enabled = false;
                        logSaveButton.Enabled = false;
                        break;

                    case ELogStatus.Absent:
                        logStartButton.Text = Properties.Resources.logCreateFile_Text;
                        logStartButton.Enabled = true;

                        logDeleteButton.Enabled = false;
                        logReadButton.Enabled = false;
                        logSaveButton.Enabled = false;
                        break;
                }
                EnableComponents();
            }
            else if ((_currentRow != -1) && (_listPIDLogObject[CurrentRow].Status == ELogStatus.Old))
            {
                logStartButton.Text = Properties.Resources.StartButton_Text;
                logStartButton.Enabled = false;

                logDeleteButton.Enabled = true;
                logReadButton.Enabled = false;
                logSaveButton.Enabled = false;
                EnableComponents();
            }
        }

        /// <summary>
        /// Shows recorded records as a share of LogMaxSize, capped at 100: 30 of 60 shows 50%.
        /// Statuses 0 and 4 (Disabled and Absent) and Old rows show zero.
        /// </summary>
        private void UpdateProgressBar()
        {
            if (_listPIDLogObject[CurrentRow].Status != ELogStatus.Old)
            {
                if (CurrentRow != -1 && _listOnlineVariables[CurrentRow].IsPacketOk() == true)
                {
                    if (_listOnlineVariables[CurrentRow].LogStatus > 0 && _listOnlineVariables[CurrentRow].LogStatus != 4)
                        logFileSizeProgressBar.Invoke(new MethodInvoker(() =>
                        {
                            // Integer division is avoided by converting to double first, so 30 /
                            // 60 gives 0.5 rather than 0.
                            int value = Convert.ToInt32((Convert.ToDouble(_listOnlineVariables[CurrentRow].LogRegistersRecorded) / _listOnlineVariables[CurrentRow].LogMaxSize) * 100);
                            logFileSizeProgressBar.Value = value > 100 ? 100 : value;
                            logFileSizeProgressBar.Refresh();
                            logPercentageLabel.Text = logFileSizeProgressBar.Value.ToString() + "%";
                        }));
                    else
                        logFileSizeProgressBar.Invoke(new MethodInvoker(() =>
                        {
                            logFileSizeProgressBar.Value = 0;
                            logFileSizeProgressBar.Refresh();
                            logPercentageLabel.Text = logFileSizeProgressBar.Value.ToString() + "%";
                        }));
                }
            }
            else
                logFileSizeProgressBar.Invoke(new MethodInvoker(() =>
                {
                    logFileSizeProgressBar.Value = 0;
                    // Old rows get "0 %" with a space, the others "0%".
                    logPercentageLabel.Text = "0 %";
                }));
        }

        #endregion

        #region -------- Log Thread Methods ----------------------------

        private delegate void LogMonitor();

        private delegate void FileCopiedMonitor();

        /// <summary>
        /// True when every packet is complete; an empty packet list also counts as complete.
        /// </summary>
        private bool OnlineListOk()
        {
            for (int i = 0; i < _listOnlineVariables.Count; i++)
                if (_listOnlineVariables[i].IsPacketOk() == false)
                    return false;

            return true;
        }

        /// <summary>
        /// Never returns; the loop ends only when the thread is aborted.
        /// </summary>
        private void LogThreadMethod()
        {
            for (; ; )
            {
                Thread.Sleep(_threadLogSample);
                UpdateLogInfo();
            }
        }

        /// <summary>
        /// From the poll thread it posts itself to the UI thread and returns at once. On the UI
        /// thread it keeps rebuilding the watches until all packets are complete, then updates from
        /// them on each tick.
        /// </summary>
        private void UpdateLogInfo()
        {
            // It's necessary to use this construction because the changes in the control and the variables
            // can be made in the main thread. So theses operations are tranfers to the other thread.
            if (logPIDControllersDataGrid.InvokeRequired)        // InvokeRequired required compares the thread ID of the calling thread to the thread ID of the creating thread.
            {
                LogMonitor d = new LogMonitor(UpdateLogInfo);
                // BeginInvoke does not wait, so a busy UI thread can receive several queued
                // updates.
                this.BeginInvoke(d, new object[] { });      // TRata de ajustar a chamada de thread entre main thread e user thread.
            }
            else
            {
                if (_onlineVariablesOk)
                    UpdateLogVariables();
                else
                    InitializeOnlineVariables();
            }
        }

        /// <summary>
        /// Never returns; ManageTempLogFileTo... or StopFileCopiedThread aborts it.
        /// </summary>
        private void FileCopiedThreadMethod()
        {
            for (; ; )
            {
                Thread.Sleep(_threadFileCopiedSample);
                FileCopiedWait();
            }
        }

        /// <summary>
        /// Same marshaling as UpdateLogInfo: the check runs on the UI thread, where the packet and
        /// the thread field are also used.
        /// </summary>
        private void FileCopiedWait()
        {
            // It's necessary to use this construction because the changes in the control and the variables
            // can be made in the main thread. So theses operations are tranfers to the other thread.
            if (logPIDControllersDataGrid.InvokeRequired)        // InvokeRequired required compares the thread ID of the calling thread to the thread ID of the creating thread.
            {
                FileCopiedMonitor d = new FileCopiedMonitor(FileCopiedWait);
                this.BeginInvoke(d, new object[] { });      // TRata de ajustar a chamada de thread entre main thread e user thread.
            }
            else
            { 
                FileCopiedFlag();
            }
        }

        /// <summary>
        /// Once the device sets FileCopied for the captured row, a LogCommand equal to ReadToCsv
        /// means save, any other value means chart.
        /// </summary>
        private void FileCopiedFlag()
        {
            if (_listOnlineVariables[_fileCopiedRow].FileCopied == true)
                if (_listOnlineVariables[_fileCopiedRow].LogCommand == Convert.ToInt32(ELogCommand.ReadToCsv))
                    ManageTempLogFileToSave();
                else
                    ManageTempLogFileToChart();
        }

        /// <summary>
        /// Aborts the copy thread first so no later tick repeats the read, then reads the temporary
        /// file using the controller guid and register count and hands the samples to OnReadLog.
        /// </summary>
        private void ManageTempLogFileToChart()
        {
            _threadFileCopied.Abort();

            string logPidId = _listOnlineVariables[_fileCopiedRow].LocalId.ToString();
            uint logMaxSize = (uint)_listOnlineVariables[_fileCopiedRow].LogMaxSize;

            List<ChartSamplePacket> list = LogFileHelper.ReadLogFile(logPidId, logMaxSize);
            ReadLog(logPidId, list);
        }

        /// <summary>
        /// Aborts the copy thread, writes the converted log to the path from the dialog, and sets
        /// SaveFlag on the packet.
        /// </summary>
        private void ManageTempLogFileToSave()
        {
            _threadFileCopied.Abort();

            string logPidId = _listOnlineVariables[_fileCopiedRow].LocalId.ToString();
            uint logMaxSize = (uint)_listOnlineVariables[_fileCopiedRow].LogMaxSize;
            string logLinkName = _listOnlineVariables[_fileCopiedRow].Name;

            LogFileHelper.SaveLogFile(_logSaveFileName, logPidId, logMaxSize, logLinkName);
            _listOnlineVariables[_fileCopiedRow].SaveFlag = true;
        }
        
        /// <summary>
        /// Used before a new Read or Save and when the view closes, so at most one copy thread
        /// runs.
        /// </summary>
        private void StopFileCopiedThread()
        {
            if (_threadFileCopied != null && _threadFileCopied.IsAlive)
                _threadFileCopied.Abort();
        }

        private void InitializeOnlineVariables()
        {
            // The watches of the previous rebuild are released before their packets are dropped.
            foreach (OnlineVariable watch in _listWatches)
                watch.Release();
            _listWatches.Clear();
            _listOnlineVariables.Clear();
            // One packet per controller in list order, so packet and row indices match. LogStatus
            // is always watched; the other watches are created only for controllers with logging
            // enabled.
            foreach (PIDControlObject pid in _listPidControls)
            {
                var logPacket = new LogOnlineVariablePacket();
                logPacket.LocalId = pid.MetaObject.ObjectGuid;
                logPacket.Name = pid.MetaObject.Name;
                logPacket.LogEnabled = pid.LogEnabled;
                logPacket.VarLogStatus = GetRetainVariable(pid.MetaObject.Name, "LogStatus", pid.PidIndex);
               
                if (pid.LogEnabled)
                {
                    logPacket.VarLogCommand = GetVariable(pid.MetaObject.Name, "LogCommand");
                    logPacket.VarLogSample = GetVariable(pid.MetaObject.Name, "LogSample");
                    logPacket.VarLogMaxSize = GetVariable(pid.MetaObject.Name, "LogMaxSize");
                    logPacket.VarSaveFlag = GetVariable(pid.MetaObject.Name, "SaveFlag");
                    logPacket.VarFileCopied = GetVariable(pid.MetaObject.Name, "FileCopied");
                    logPacket.VarTempLogFileName = GetVariable(pid.MetaObject.Name, "TempLogFileName");
                    logPacket.VarLogRegistersRecorded = GetVariable(pid.MetaObject.Name, "LogRegistersRecorded");
                    // The sixteen ID elements are addressed 1 to 16 in the variable name and
                    // stored under 0 to 15.
                    for (int i = 0; i < 16; i++)
                        logPacket.VarLogPidId(i, GetVariable(pid.MetaObject.Name, "LogHeader.ID[" + (i + 1) + "]"));
                }
                else
                {
                    logPacket.VarLogCommand = null;
                    logPacket.VarLogSample = null;
                    logPacket.VarLogMaxSize = null;
                    logPacket.VarSaveFlag = null;
                    logPacket.VarFileCopied = null;
                    logPacket.VarTempLogFileName = null;
                    logPacket.VarLogRegistersRecorded = null;
                    for(int i = 0; i < 16; i++)
                        logPacket.VarLogPidId(i, null);
                }
                teste1 = GetVariable(pid.MetaObject.Name, "TestArray[1]");
                _listOnlineVariables.Add(logPacket);
            }
            // If any packet is incomplete, for example because a watch came back null, the flag
            // stays false and the next tick rebuilds all watches.
            _onlineVariablesOk = OnlineListOk();
        }

        /// <summary>
        /// For each complete packet it loads the persistent settings once per login and copies a
        /// changed device status into the row; then it refreshes the checkbox, progress bar and
        /// buttons for the selected row.
        /// </summary>
        private void OnlineOperations()
        {
            if (_listPidControls.Count != 0)
            {
                int i = 0;
                foreach (PIDControlObject pid in _listPidControls)
                {
                    // Checks variable packet.
                    if (_listOnlineVariables[i].IsPacketOk())
                    {
                        // Load controller configurations when the controller is going to start.
                        if (_onlineTest == false)
                        {
                            _onlineTest = true; 
                            LoadPersistentVariables();
                        }

                        // ItemListChanged runs only when the status really changed, so the grid is
                        // not rebound on every tick.
                        if (_listPIDLogObject[i].Status != IntToLogStatus(Convert.ToInt16(_listOnlineVariables[i].LogStatus)))
                        {   
                            _listPIDLogObject[i].Status = IntToLogStatus(Convert.ToInt16(_listOnlineVariables[i].LogStatus));
                            ItemListChanged();
                        }                    
                    }
                    i += 1;
                }

                // For a controller row the checkbox shows whether the device status is above zero,
                // i.e. not Disabled.
                if (_listPIDLogObject[CurrentRow].Status != ELogStatus.Old)
                    logEnableCheckBox.Checked = _listOnlineVariables[CurrentRow].LogStatus > 0;
                else
                    logEnableCheckBox.Checked = false;
                UpdateProgressBar();
                ManageCommandButtons();
            }
        }

        /// <summary>
        /// Reads the selected row from the grid, updates from the device only while logged in, then
        /// fills the editors from that row.
        /// </summary>
        private void UpdateLogVariables()
        {
            CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;
            if (OnlineApplication.IsLoggedIn)
            {
                OnlineOperations();
            }
            UpdateLogDescription();
        }

        /// <summary>
        /// Each tick copies the selected row's size and sample into the editors and reselects its
        /// cell. If the stored row is past the last controller and no Old rows exist, it steps back
        /// one row, e.g. row 3 with 3 controllers becomes row 2; below 0 the current cell is
        /// cleared.
        /// </summary>
        private void UpdateLogDescription()
        {
            if (_listPIDLogObject.Count != 0)
            {
                if (_listPidControls.Count >= _currentRow + 1 || _listPIDLogObject.Count > _listPidControls.Count)
                {
                    logMaxSizeNumericUpDown.Value = _listPIDLogObject[_currentRow].FileMaxSize;
                    logSampleNumericUpDown.Value = _listPIDLogObject[_currentRow].Sample;
                    logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid[0, _currentRow];
                    return;
                }
                _currentRow -= 1;
                if (_currentRow > -1)
                {
                    logMaxSizeNumericUpDown.Value = _listPIDLogObject[_currentRow].FileMaxSize;
                    logSampleNumericUpDown.Value = _listPIDLogObject[_currentRow].Sample;
                    logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid[0, _currentRow];
                    return;
                }
                logPIDControllersDataGrid.CurrentCell = null;
            }
        }

        /// <summary>
        /// For each controller with logging on it writes the max size as a record count and the
        /// sample multiple, and sends Enable when the device status is 0 or less; for one with
        /// logging off but a status above 0 it writes Disabled into LogStatus.
        /// </summary>
        private void LoadPersistentVariables()
        {
            int i = 0;
            foreach (PIDControlObject pid in _listPidControls)
            {

                if (pid.LogEnabled)
                {
                    int logMaxSize = LogMaxSizeToRegisters(pid.LogFileMaxSize);
                    _listOnlineVariables[i].LogMaxSize = logMaxSize;
                    _listOnlineVariables[i].LogSample = pid.LogSample;
                }
                if ((pid.LogEnabled == true) && (_listOnlineVariables[i].LogStatus <= 0))
                    _listOnlineVariables[i].LogCommand = Convert.ToInt32(ELogCommand.Enable);
                else if ((pid.LogEnabled == false) && (_listOnlineVariables[i].LogStatus > 0))
                    _listOnlineVariables[i].LogStatus = Convert.ToInt32(ELogStatus.Disabled);
                i++;
                
            }
        }

        /// <summary>
        /// Stores an edited value into the selected controller and commits it. A sample in ms
        /// becomes a multiple of the controller's sample time by integer division: 750 ms with
        /// SampleTime 200 gives 3, so the row shows 600.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private void SetPersistentVariable(object sender)
        {
            PIDControlObject actualPid = GetPidByIndex(CurrentRow);
            PIDControlObject pid = GetPidControlToModify(actualPid);

            if (sender == logMaxSizeNumericUpDown)
            {
                pid.LogFileMaxSize = Convert.ToInt32(logMaxSizeNumericUpDown.Value);
                _listPIDLogObject[CurrentRow].FileMaxSize = pid.LogFileMaxSize;
            }
            else if (sender == logSampleNumericUpDown)
            {
                if (Convert.ToInt32(logSampleNumericUpDown.Value) != 0)
                {
                    int sample = Convert.ToInt32(logSampleNumericUpDown.Value) / pid.SampleTime;
                    pid.LogSample = sample;
                }
                else
                    pid.LogSample = 0;
                
                // The grid's current row is read directly here, and the rebinding below reselects
                // it under the guard.
                CurrentRow = logPIDControllersDataGrid.CurrentRow.Index;
                _listPIDLogObject[CurrentRow].Sample = pid.LogSample * pid.SampleTime;
                _refreshingBindSource = true;
                RefreshBindingSource();
                logPIDControllersDataGrid.CurrentCell = logPIDControllersDataGrid.Rows[CurrentRow].Cells[0];
                _refreshingBindSource = false;
                
            }

            // Committing and then reloading the controller list makes later index lookups use the
            // stored objects.
            SetPidControl(pid);
            _listPidControls = PIDConstraintsVerifier.FindPidObjects(_projectHandle);
            logRecordTimeValueLabel.Text = string.Format("{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";
        }

        #endregion

        /// <summary>
        /// Ignores selection changes caused by rebinding. Otherwise it sets the sample editor's
        /// minimum and step to the controller's sample time (both 0 for Old rows), loads the row's
        /// values and sets the checkbox from the device status online or the controller offline.
        /// </summary>
        private void logPIDControllersDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (!_refreshingBindSource)
            {
                // Gets the current row index.
                CurrentRow = logPIDControllersDataGrid.CurrentRow != null ? logPIDControllersDataGrid.CurrentRow.Index : -1;

                if (CurrentRow != -1)
                {
                    PIDControlObject pid = GetPidByIndex(CurrentRow);
                    if (pid != null)
                    { 
                        SetMinimumSample(pid);
                        logSampleNumericUpDown.Increment = pid.SampleTime;
                    }
                    else
                    {
                        logSampleNumericUpDown.Minimum = 0;
                        logSampleNumericUpDown.Increment = 0;
                    }
                    logMaxSizeNumericUpDown.Value = _listPIDLogObject[CurrentRow].FileMaxSize;
                    logSampleNumericUpDown.Value = _listPIDLogObject[CurrentRow].Sample;
                    if (OnlineApplication.IsLoggedIn)
                    {
                        // Before the watches are complete the checkbox keeps its previous state.
                        if (_onlineVariablesOk == true)
                        {
                            if (_listPIDLogObject[CurrentRow].Status != ELogStatus.Old)
                                logEnableCheckBox.Checked = _listOnlineVariables[CurrentRow].LogStatus > 0;
                            else
                                logEnableCheckBox.Checked = false;
                        }
                    }
                    else
                        logEnableCheckBox.Checked = pid != null ? pid.LogEnabled : false;
                    logRecordTimeValueLabel.Text = string.Format("{0:0.##}", RecordTimeSeconds(Convert.ToInt32(logMaxSizeNumericUpDown.Value), Convert.ToInt32(logSampleNumericUpDown.Value))) + " s";
                }
                EnableComponents();
            }
        }

        /// <summary>
        /// The value is raised first so it already satisfies the new minimum, e.g. value 0 with
        /// SampleTime 100 becomes 100 and then the minimum becomes 100.
        /// </summary>
        private void SetMinimumSample(PIDControlObject pid)
        {
            if (logSampleNumericUpDown.Value < pid.SampleTime)
                logSampleNumericUpDown.Value = pid.SampleTime;
            logSampleNumericUpDown.Minimum = pid.SampleTime;
        }
    }
}
