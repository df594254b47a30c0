using System;
using System.Net;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Plugin.Cluster;
using Evsatro.DiagramEditor.Plugin.Communication.ResumeNetwork;
using Evsatro.Devices;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.Communication
{
    /// <summary>
    /// Service group identifiers that the device side must share. Each service picks a group and a
    /// command number within it.
    /// </summary>
    [SystemInterface("CommunicationServices")]
    [TypeGuid("0dff7d06-b527-47bb-a182-16b5d671cd55")]
    public class CommunicationServices
    {
        #region Service Groups
        public const long ServiceGroupNetwork = 0x10260001;
        public const long ServiceGroupCluster = 0x10260002;
        public const long ServiceGroupProjectSync = 0x10260003;
        public const long ApplicationServiceGroup = 0x10260004;
        public const long RedundantServiceGroup = 0x10260005;
        public const long CRCSeriveGroup = 0x10260007;
        public const long ClockSettingsServiceGroup = 0x10260008;
        #endregion

        #region Instance
        /// <summary>
        /// Set by the constructor, so Instance stays null until the component system has created
        /// this object. A later construction replaces it.
        /// </summary>
        private static CommunicationServices _instance;
        private string _activeDeviceIP;
        private NetworkConfiguration _activeNetworkConfiguration;
        private IPAddress[] _runningIPs;
        private RedundantState _activeRedundantState;
        private CpusRedundancyStates _cpusRedundancyStates;
        private string _cpuCRC;
        #endregion

        #region Private Variables
        private bool _obtainingIP;
        private bool _obtainingNetworkConfiguration;
        private bool _obtainingRunningIPs;
        private bool _obtainingRedundantState;
        private bool _obtainingCpusRedundancyStates;
        private bool _obtainingCpuCRC;
        private bool _settingCluConf;
        private bool _settingClockService;
        /// <summary>
        /// Starts empty and no shown code ever changes it.
        /// </summary>
        private string _clusterResponseCode = string.Empty;
        private System.Collections.ArrayList _clusterResponseCodeArray;
        private System.Collections.ArrayList _clockSettingsResponseCodeArray;
        private bool _settingProjectSync;
        private string _projectSyncResponseCode;
        private bool _hasErrorOnProjSync;
        #endregion

        #region Constructor
        public CommunicationServices()
        {
            // The subscription only happens when an object manager exists. Otherwise a device
            // change never clears the cached IP.
            _instance = this;
            // We also need to check whether an IObjectManager exists because we would
            // still receive the ObjectUpdateRequested event (from SystemInstances.ObjectMgr)
            // in our .ct file editor where we don't have another single IObjectManager 
            // implementation besides the ClipboardObjectManager
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IObjectManager).FullName))
            {
                SystemInstances.ObjectMgr.ObjectModificationRequested += OnObjectModificationRequested;
            }
        }
        #endregion

        #region Public Methods

        public static CommunicationServices Instance
        {
            get { return _instance; }
        }

        public NetworkConfiguration ActiveNetworkConfiguration
        {
            get { return _activeNetworkConfiguration; }
        }

        public RedundantState ActiveRedundantState
        {
            get { return _activeRedundantState; }
        }

        /// <summary>
        /// Gets the state os both Cpu.
        /// </summary>
        /// <value>Cpu 1 and 2 state.</value>
        public CpusRedundancyStates CpuRedStates
        {
            get { return _cpusRedundancyStates; }
        }

        /// <summary>
        /// Gets the CRC of Veltebex NX CPU.
        /// </summary>
        /// <value>4 Bytes (32 bits) of CRC.</value>
        public string CPCRC
        {
            get
            {
                return _cpuCRC;
            }
        }

        /// <summary>
        /// Gets all avaliable Ips for communcation with this CPU.
        /// </summary>
        /// <value>All IPs</value>
        public IPAddress[] RunningIPs
        {
            get
            {
                // Returns a copy, so callers cannot change the cached array.
                if (_runningIPs != null)
                {
                    var toReturn = new IPAddress[_runningIPs.Length];
                    Array.Copy(_runningIPs, toReturn, toReturn.Length);
                    return toReturn;
                }
                return null;
            }
        }

        public string ActiveDeviceIP
        {
            get { return _activeDeviceIP; }
        }

        public string ClusterResponseCode
        {
            get
            {
                return _clusterResponseCode;
            }
        }

        public bool HasErrorOnProjectSync
        {
            get { return _hasErrorOnProjSync; }
            set { _hasErrorOnProjSync = value; }
        }

        public System.Collections.ArrayList ClusterResponseCodeArray
        {
            get
            {
                return _clusterResponseCodeArray;
            }
        }

        public System.Collections.ArrayList ClockSettingsResponseCodeArray
        {
            get
            {
                return _clockSettingsResponseCodeArray;
            }
        }

        public string ProjectSyncResponseCode
        {
            get
            {
                return _projectSyncResponseCode;
            }
        }

        #endregion

        #region Online Application

        public static IOnlineApplication16 GetOnlineApplication()
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project == null)
            {
                throw new InvalidOperationException("No project is loaded");
            }
            IOnlineApplication16 application = null;
            // With no active application this returns null. Callers then dereference it, which
            // throws inside the try of ExecuteService and is reported as an error.
            if (!project.ActiveApplication.Equals(Guid.Empty))
            {
                application = SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication) as IOnlineApplication16;
                if (application == null)
                {
                    throw new InvalidOperationException("Unable to obtain Online Application reference");
                }
            }

            return application;
        }

        #endregion

        #region Public Methods

        public object ExecuteService(ICustomService service)
        {
            // This public overload always shows errors in a message box.
            return ExecuteService(service, true);
        }

        /// <summary>
        /// Clean the app folder on EVSATRO CPU
        /// </summary>
        public void CleanAppFolder()
        {
            // Locks on this instance, so it waits for any other service call made under the same
            // lock.
            lock (this)
            {
                ExecuteService(new CleanAppFolderService());
            }
        }

        /// <summary>
        /// Gets the active CPU IP Address
        /// </summary>
        public void GetActiveDeviceIPAddress()
        {
            // Re-entrancy guard. Invoke pumps messages, so a nested call during an ongoing read
            // returns without doing anything.
            if (_obtainingIP)
            {
                return;
            }

            // Device calls are marshalled onto the main frame's UI thread. A call from another
            // thread blocks until that thread runs it.
            var controllerControl = Control.FromHandle(SystemInstances.FrameForm.Handle);

            if (controllerControl.InvokeRequired)
            {
                controllerControl.Invoke(new VoidVoidDelegate(GetActiveDeviceIPAddress));
                return;
            }

            lock (this)
            {
                _obtainingIP = true;
                // Unlike the other getters there is no try/finally here. ExecuteService catches
                // its own exceptions, so the flag is still cleared.
                _activeDeviceIP = ExecuteService(new GetIPService(), false) as string;
                _obtainingIP = false;
            }
        }

        /// <summary>
        /// Gets the active network configuration PLC.
        /// </summary>
        public void GetActiveNetworkConfigurationPLC()
        {
            if (_obtainingNetworkConfiguration)
            {
                return;
            }
            var controllerControl = System.Windows.Forms.Control.FromHandle(SystemInstances.FrameForm.Handle);

            if (controllerControl.InvokeRequired)
            {
                controllerControl.Invoke(new VoidVoidDelegate(GetActiveNetworkConfigurationPLC));
                return;
            }

            lock (this)
            {
                try
                {
                    _obtainingNetworkConfiguration = true;
                    // The old value is cleared first, so on failure the property reads null rather
                    // than stale data.
                    _activeNetworkConfiguration = null;
                    _activeNetworkConfiguration = ExecuteService(new GetNetworkConfiguration()) as NetworkConfiguration;
                }
                finally
                {
                    _obtainingNetworkConfiguration = false;
                }
            }
        }

        /// <summary>
        /// Gets the Redundant state.
        /// </summary>
        public void GetTheActiveRedundantState()
        {
            if (_obtainingRedundantState)
            {
                return;
            }
            var controllerControl = System.Windows.Forms.Control.FromHandle(SystemInstances.FrameForm.Handle);

            if (controllerControl.InvokeRequired)
            {
                controllerControl.Invoke(new VoidVoidDelegate(GetTheActiveRedundantState));
                return;
            }

            lock (this)
            {
                try
                {
                    _obtainingRedundantState = true;
                    // The state defaults to ComError when the service fails.
                    _activeRedundantState = RedundantState.ComError;
                    // The service is sent twice, once to test for null and once to read. The value
                    // cached is the one from the second reply.
                    if (ExecuteService(new GetRedundantState(), false) != null)
                    {
                        _activeRedundantState = (RedundantState)ExecuteService(new GetRedundantState(), false);
                    }
                }
                finally
                {
                    _obtainingRedundantState = false;
                }
            }
        }

        /// <summary>
        /// Gets the cpus redundancy states.
        /// </summary>
        /// <remarks>
        /// Note: Since status are only updated after a downlaod, that's why we call the service only when we need the status of both redundant CPUs.
        /// </remarks>
        public void GetCpusRedundancyStates()
        {
            if (_obtainingCpusRedundancyStates)
            {
                return;
            }
            
            var controllerControl = Control.FromHandle(SystemInstances.FrameForm.Handle);

            if (controllerControl.InvokeRequired)
            {
                controllerControl.Invoke(new VoidVoidDelegate(GetCpusRedundancyStates));
                return;
            }

            lock (this)
            {
                try
                {
                    _obtainingCpusRedundancyStates = true;

                    // On failure the previous value is kept, because this method has no reset as
                    // the others do.
                    if (ExecuteService(new GetCpusRedundancyStatesService(), false) != null)
                    {
                        _cpusRedundancyStates = (CpusRedundancyStates)ExecuteService(new GetCpusRedundancyStatesService(), false);
                    }
                }
                finally
                {
                    _obtainingCpusRedundancyStates = false;
                }
            }
        }

        /// <summary>
        /// Gets all avaliable Ips for communication with this CPU.
        /// </summary>
        public void GetAvaliableRunningIPs()
        {
            if (_obtainingRunningIPs)
            {
                return;
            }
            var controllerControl = System.Windows.Forms.Control.FromHandle(SystemInstances.FrameForm.Handle);

            if (controllerControl.InvokeRequired)
            {
                controllerControl.Invoke(new VoidVoidDelegate(GetAvaliableRunningIPs));
                return;
            }

            lock (this)
            {
                try
                {
                    _obtainingRunningIPs = true;
                    _runningIPs = null;
                    _runningIPs = ExecuteService(new GetRunningIPs(), false) as IPAddress[];
                }
                finally
                {
                    _obtainingRunningIPs = false;
                }
            }
        }
        
        /// <summary>
        /// Gets the CRC from Veltebex NX CPU.
        /// </summary>
        public void GetCpuCRC()
        {
            // This method does not marshal to the UI thread, unlike the other getters.
            if (_obtainingCpuCRC)
            {
                return;
            }

            lock (this)
            {
                try
                {
                    _obtainingCpuCRC = true;

                    _cpuCRC = null;
                    _cpuCRC = ExecuteService(new GetCPUCRC()) as string;
                }
                finally
                {
                    _obtainingCpuCRC = false;
                }
            }
        }

        /// <summary>
        /// MessageLoop transacts the communication to the CPU
        /// </summary>
        /// <param name="ipTextSubNet">Ip text.</param>
        /// <param name="optCode">Opt code.</param>
        /// <param name="isWrite">If set to <c>true</c> is write.</param>
        public void SetCluConfWrite(string ipTextSubNet, int optCode, bool isWrite)
        {
            if (_settingCluConf)
            {
                return;
            }
            lock (this)
            {
                _settingCluConf = true;

                // A null result, whether from a failure or a non-ArrayList reply, overwrites the
                // previous response array.
                _clusterResponseCodeArray = ExecuteService(new CluConfService(ipTextSubNet, optCode, isWrite), false) as System.Collections.ArrayList;

                _settingCluConf = false;
            }
        }

        /// <summary>
        /// MessageLoop transacts the communication to the CPU
        /// </summary>
        public void SetCluConfRead()
        {
            if (_settingCluConf)
            {
                return;
            }
            lock (this)
            {
                _settingCluConf = true;
                _clusterResponseCodeArray = ExecuteService(new CluConfService(null, 0, false), false) as System.Collections.ArrayList;

                _settingCluConf = false;
            }
        }

        public void SetDateTimeWrite(string dateTimeText, int optCode)
        {
            if (_settingClockService)
            {
                return;
            }
            lock (this)
            {
                _settingClockService = true;

                // The optCode argument is not passed on. The service always gets 1 with write set
                // to true.
                _clockSettingsResponseCodeArray = ExecuteService(new ClockServices(dateTimeText, 1, true)) as System.Collections.ArrayList;

                _settingClockService = false;
            }
        }

        public void SetDateTimeRead()
        {
            if (_settingClockService)
            {
                return;
            }
            lock (this)
            {
                _settingClockService = true;

                // A read sends an empty text, option 0 and write set to false.
                _clockSettingsResponseCodeArray = ExecuteService(new ClockServices(string.Empty, 0, false)) as System.Collections.ArrayList;

                _settingClockService = false;
            }
        }

        /// <summary>
        /// MessageLoop transacts the communication to the CPU
        /// </summary>
        /// <param name="optCode">Opt code.</param>
        public void SetProjectSync(int optCode)
        {
            if (_settingProjectSync)
            {
                return;
            }
            lock (this)
            {
                _settingProjectSync = true;
                ProjectSyncService projectSyncService = new ProjectSyncService(optCode);
                _projectSyncResponseCode = ExecuteService(projectSyncService, false) as string;
                // The error flag is read from the service object after it has run, not from the
                // returned code.
                HasErrorOnProjectSync = projectSyncService.HasError;
                _settingProjectSync = false;
            }
        }

        /// <summary>
        /// Executes the service on the device
        /// </summary>
        /// <param name="service">The service Custom Object.</param>
        /// <param name="showError">Show error.</param>
        /// <returns></returns>
        private object ExecuteService(ICustomService service, bool showError)
        {
            try
            {
                // get the active application
                IOnlineApplication16 application = GetOnlineApplication();

                // log-in
                bool wasLoggedIn = application.IsLoggedIn;
                // The application is logged in only when needed, and wasLoggedIn restores the
                // earlier login state afterwards.
                if (!application.IsLoggedIn)
                {
                    application.Login(false);
                }

                // get a reference to the device that is being updated
                IOnlineDevice10 device = application.OnlineDevice as IOnlineDevice10;

                if (device == null)
                {
                    throw new Exception("Unable to obtain Online Device reference");
                }

                // Connect and disconnect are bracketed around Execute. If Execute throws, the
                // disconnect and logout below still run.
                device.SharedConnect(this);
                object toReturn;
                try
                {
                    toReturn = service.Execute(device);
                }
                finally
                {
                    device.SharedDisconnect(this);

                    // log-out
                    if (!wasLoggedIn)
                    {
                        application.Logout();
                    }
                }

                return toReturn;
            }
            catch (Exception e)
            {
                // When showError is false every failure becomes a silent null.
                if (showError)
                {
                    VeltebexMessageBox.ShowError(e.Message);
                }
            }
            return null;
        }

        #endregion

        #region Event Handlers

        private delegate void VoidVoidDelegate();

        /// <summary>
        /// Invoked when the specified IObjectManager requests for permission to modify an object.
        /// </summary>
        /// <param name="sender">The event source, or null if no event source exists.</param>
        /// <param name="e">The event arguments.</param>
        private void OnObjectModificationRequested(object sender, ObjectCancelEventArgs e)
        {
            // OK, since the primary use case for this event handler is to force a changed
            // device project to be (possibly) rebuild on the next build command (invoked
            // by a user action through UI controls like button or menu calling the build
            // command directly or indirectly by executing scripts), we wan't to perform
            // these changes only if the current operation is not invoked through the
            // ProjectUpdater which modifies the data model by using the ObjectManager
            // as well. Therefore, we must check whether the project update is performed
            // by the ProjectUpdater.
            if (ProjectUpdate.IsUpdating == false)
            {
                // ignore modification requests for already deleted objects
                if (!SystemInstances.ObjectMgr.ExistsObject(e.ProjectHandle, e.ObjectGuid))
                {
                    return;
                }

                // We are only interested in modifications of a device object
                IMetaObjectStub metaObjectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

                if ((metaObjectStub != null) && typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
                {
                    IDeviceObject deviceObject = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid).Object as IDeviceObject;

                    // Only a device with category 4096 that the helper recognises clears the
                    // cached IP, so the next GetActiveDeviceIPAddress reads it again.
                    if (deviceObject != null && DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 4096) && CoDeSysDeviceHelper.IsDeviceFromEVSATRO(deviceObject.DeviceIdentification))
                    {
                        _activeDeviceIP = null;
                    }
                }
            }
        }
        #endregion
    }
}
