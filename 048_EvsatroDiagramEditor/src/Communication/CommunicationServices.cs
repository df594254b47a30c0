/*
 * Runs custom online services against the device of the primary project's active application and
 * caches what they return for other code to read. The constructor stores the object as the shared
 * Instance and, when an object manager is available, subscribes to object modifications so that a
 * change to a device clears the cached IP. The methods that fill the cached fields each guard
 * themselves with a busy flag, run under a lock on this object and pass a service to the private
 * ExecuteService, which logs in if needed, shares the device connection for the call and logs out
 * again only if it had logged in itself. On failure the cached fields become null, except the
 * redundancy states, which keep their last value.
 */
using System;
using System.Collections;
using System.Net;
using System.Windows.Forms;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using CodeObject;
using Evsatro.DiagramEditor.Cluster;
using Evsatro.DiagramEditor.Communication.ResumeNetwork;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Communication {
  [TypeGuid("0dff7d06-b527-47bb-a182-16b5d671cd55")]
  [SystemInterface("CommunicationServices")]
  public class CommunicationServices {

    public CommunicationServices() {
      _instance = this;
      if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IObjectManager).FullName))
        AP.Deps.ObjectMgr.ObjectModificationRequested += OnObjectModificationRequested;
    }

    /// <summary>
    /// Set by the constructor, so Instance is null until an object is created and then refers to
    /// the most recently created one.
    /// </summary>
    private static CommunicationServices _instance;

    public static CommunicationServices Instance {
      get { return _instance; }
    }

    #region Fields
    private string _activeDeviceIP;
    private NetworkConfiguration _activeNetworkConfiguration;
    private CpusRedundancyStates _cpusRedundancyStates;
    private bool _obtainingIP;
    private bool _obtainingNetworkConfiguration;
    private bool _obtainingRunningIPs;
    private IPAddress[] _runningIPs;
    private bool _obtainingCpusRedundancyStates;
    private bool _settingCluConf;
    private ArrayList _clusterResponseCodeArray;
    private bool _settingProjectSync;
    private string _projectSyncResponseCode;
    private bool _hasErrorOnProjSync;
    #endregion

    #region Properties
    public NetworkConfiguration ActiveNetworkConfiguration {
      get { return _activeNetworkConfiguration; }
    }

    public CpusRedundancyStates CpuRedStates {
      get { return _cpusRedundancyStates; }
    }

    public string ActiveDeviceIP {
      get { return _activeDeviceIP; }
    }

    /// <summary>
    /// The addresses the active CPU runs its application on, as last read; a copy, so callers
    /// cannot change the cached array.
    /// </summary>
    public IPAddress[] RunningIPs {
      get { return _runningIPs == null ? null : (IPAddress[])_runningIPs.Clone(); }
    }

    public bool HasErrorOnProjectSync {
      get { return _hasErrorOnProjSync; }
      set { _hasErrorOnProjSync = value; }
    }

    public ArrayList ClusterResponseCodeArray {
      get {
        return _clusterResponseCodeArray;
      }
    }

    public string ProjectSyncResponseCode {
      get {
        return _projectSyncResponseCode;
      }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Returns null when the project has no active application, and throws when no project is
    /// loaded or the active application has no online counterpart of this type.
    /// </summary>
    [Obsolete("MULTI-TARGET.")]
    public static IOnlineApplication16 GetOnlineApplication() {
      IProject primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
      if (primaryProject == null) {
        throw new InvalidOperationException("No project is loaded");
      }

      IOnlineApplication16 app = null;
      if (!primaryProject.ActiveApplication.Equals(Guid.Empty)) {
        app = AP.Deps.OnlineMgr.GetApplication(primaryProject.ActiveApplication) as IOnlineApplication16;
        if (app == null) {
          throw new InvalidOperationException("Unable to obtain Online Application reference");
        }
      }

      return app;
    }

    public static IOnlineApplication16 GetOnlineApplication(IMetaObjectStub applicationStub) {
      CodeObject.StubContracts.RequireStubNotNullAndOfType<IApplicationObject>(applicationStub, "applicationStub");
      IOnlineApplication16 app = AP.Deps.OnlineMgr.GetApplication(applicationStub.ObjectGuid) as IOnlineApplication16;
      if (app == null)
        throw new InvalidOperationException("Unable to obtain Online Application reference");

      return app;
    }

    public static IOnlineApplication16 GetActiveOnlineApplication() {
      return GetOnlineApplication(CodeObject.Finder.GetActiveApplication(AP.PrimaryProject));
    }

    public static bool IsActiveApplication(Guid objectGuid) {
      var activeApplication = CodeObject.Finder.GetActiveApplication(AP.PrimaryProject);
      return activeApplication.ObjectGuid.Equals(objectGuid);
    }

    /// <summary>
    /// Executes the given customService on the currently active online application.
    /// </summary>
    /// <param name="service">The communication service to execute</param>
    /// <remarks>If currently not logged in on the device it will try to log in.</remarks>
    public object ExecuteService(ICustomService service) {
      // Passes true, so a failure is shown to the user; the call still returns null in that case.
      return ExecuteService(service, true);
    }

    public void GetActiveDeviceIPAddress() {
      // The flag makes a nested call on the same thread return at once, which the lock alone would
      // not do because a thread may re-enter a lock it already holds; such a caller just sees the
      // IP already cached.
      if (_obtainingIP)
        return;

      Control mainForm = Control.FromHandle(AP.Deps.FrameForm.Handle);

      // Calls from other threads are run synchronously on the main form's UI thread, which then
      // takes the path below.
      if (mainForm.InvokeRequired) {
        VoidVoidDelegate d = new VoidVoidDelegate(GetActiveDeviceIPAddress);
        mainForm.Invoke(d);
        return;
      }

      lock (this) {
        _obtainingIP = true;
        // A failed request leaves the cached IP null; in simulation mode the service yields the
        // empty string.
        _activeDeviceIP = ExecuteService(new GetIPService(), true) as string;
        _obtainingIP = false;
      }
    }

    /// <summary>
    /// Reads the addresses the active CPU runs its application on, without logging in.
    /// </summary>
    public void GetAvaliableRunningIPs() {
      if (_obtainingRunningIPs)
        return;

      Control mainForm = Control.FromHandle(AP.Deps.FrameForm.Handle);

      if (mainForm.InvokeRequired) {
        VoidVoidDelegate d = new VoidVoidDelegate(GetAvaliableRunningIPs);
        mainForm.Invoke(d);
        return;
      }
      lock (this) {
        try {
          _obtainingRunningIPs = true;
          // Cleared first so that a failed read leaves null rather than the addresses of an
          // earlier read.
          _runningIPs = null;
          _runningIPs = ExecuteService(new GetRunningIPs(), false) as IPAddress[];
        } finally {
          _obtainingRunningIPs = false;
        }
      }
    }

    public void GetActiveNetworkConfigurationPLC() {
      if (_obtainingNetworkConfiguration)
        return;

      Control mainForm = Control.FromHandle(AP.Deps.FrameForm.Handle);

      if (mainForm.InvokeRequired) {
        VoidVoidDelegate d = new VoidVoidDelegate(GetActiveNetworkConfigurationPLC);
        mainForm.Invoke(d);
        return;
      }
      lock (this) {
        try {
          _obtainingNetworkConfiguration = true;
          _activeNetworkConfiguration = null;
          // Errors are shown here; in simulation mode the service returns an empty string, which
          // the as cast turns into null.
          _activeNetworkConfiguration = ExecuteService(new GetNetworkConfiguration(), true) as NetworkConfiguration;
        } finally {
          _obtainingNetworkConfiguration = false;
        }
      }
    }

    public void GetCpusRedundancyStates() {
      if (_obtainingCpusRedundancyStates)
        return;

      Control mainForm = Control.FromHandle(AP.Deps.FrameForm.Handle);

      if (mainForm.InvokeRequired) {
        VoidVoidDelegate d = new VoidVoidDelegate(GetCpusRedundancyStates);
        mainForm.Invoke(d);
        return;
      }
      lock (this) {
        try {
          _obtainingCpusRedundancyStates = true;
          // A null result, from a failure or from disabled custom services, keeps the previously
          // read states.
          if (ExecuteService(new GetCpusRedundancyStatesService(), false) != null) {
            _cpusRedundancyStates = (CpusRedundancyStates)ExecuteService(new GetCpusRedundancyStatesService(), false);
          }
        } finally {
          _obtainingCpusRedundancyStates = false;
        }
      }
    }

    /// <summary>
    /// Unlike the Get methods, the cluster and project-sync calls are not marshaled to the UI
    /// thread and run on the caller's thread.
    /// </summary>
    public void SetCluConfWrite(string ipTextSubNet, int optCode, bool isWrite) {
      if (_settingCluConf) return;

      lock (this) {
        _settingCluConf = true;
        // The reply is kept only if the service returns an ArrayList; anything else, a failure
        // included, stores null.
        _clusterResponseCodeArray = ExecuteService(new CluConfService(ipTextSubNet, optCode, isWrite), false) as ArrayList;
        _settingCluConf = false;
      }
    }

    public void SetCluConfRead() {

      if (_settingCluConf) return;

      lock (this) {
        _settingCluConf = true;
        // The read goes through the same cluster service as the write, so its reply replaces the
        // same cached array.
        _clusterResponseCodeArray = ExecuteService(new CluConfService(null, 0, false), false) as ArrayList;
        _settingCluConf = false;
      }
    }

    public void SetProjectSync(int optCode) {

      if (_settingProjectSync)
        return;

      lock (this) {
        _settingProjectSync = true;
        ProjectSyncService projectSyncService = new ProjectSyncService(optCode);
        _projectSyncResponseCode = ExecuteService(projectSyncService, false) as string;
        // Read from the service object after the call, since ExecuteService hands back only the
        // reply string.
        HasErrorOnProjectSync = projectSyncService.HasError;
        _settingProjectSync = false;
      }
    }

    /// <summary>
    /// Executes the given customService on the currently active online application.
    /// </summary>
    /// <param name="service">The communication service to execute</param>
    /// <param name="showError">Defines if an error msg has to be shown</param>
    /// <remarks>If currently not logged in on the device it will try to log in.</remarks>
    private object ExecuteService(ICustomService service, bool showError) {
      try {
        // Disabled custom services return null, the same value callers get on failure.
        if (ConfigurationOptions.DisableCustomServices.Value)
          return null;

        IOnlineApplication16 app = GetOnlineApplication();
        // Remembered so the finally block logs out only a session this call opened and leaves an
        // existing login in place.
        bool wasLoggedIn = app.IsLoggedIn;

        if (!app.IsLoggedIn)
          app.Login(false);

        IOnlineDevice10 device = app.OnlineDevice as IOnlineDevice10;
        if (device == null)
          throw new Exception("Unable to obtain Online Device reference");

        // The connection is shared with this object as owner and released in the finally block
        // even when Execute throws.
        device.SharedConnect(this);

        object ret;
        try {
          ret = service.Execute(device);
        } finally {
          // Runs also if Execute throws, and the logout below runs with it.
          device.SharedDisconnect(this);

          if (!wasLoggedIn) {
            app.Logout();
          }
        }

        return ret;

      } catch (Exception ex) {
        // Every exception, a failed login or missing device included, ends here; with showError
        // false it is dropped and null is returned.
        if (showError) AP.Deps.Engine.MessageService.Error(ex.Message);
      }

      return null;
    }

    private void OnObjectModificationRequested(object sender, ObjectCancelEventArgs e) {
      // Modifications made while a project update runs leave the cached IP untouched.
      if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating) return;

      ObjectRef objectRef = new ObjectRef(e.ProjectHandle, e.ObjectGuid);

      if (!objectRef.Exists())
        return;

      var stub = CodeObject.Stubber.ToStub(objectRef);

      // Only device objects clear the IP, so ActiveDeviceIP reads null until
      // GetActiveDeviceIPAddress runs again.
      if (AP.NextoSystem.Looks.Target.IsDevice(stub))
        _activeDeviceIP = null;
    }
    #endregion

    #region Delegates
    delegate void VoidVoidDelegate();
    #endregion
  }
}
