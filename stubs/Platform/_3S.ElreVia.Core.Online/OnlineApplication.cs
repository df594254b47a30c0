// Stand-in for the host platform: an application on a device as the online manager sees it; the
// device is the in-process OnlineDevice, connected by Login. The application's variables are
// values held here by expression, written through WriteVariables (device parameters go to the
// device).
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineApplication : IOnlineApplication9, IOnlineApplication13, IOnlineApplication16
    {
        private readonly OnlineManager _manager;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<OnlineVarRef> _watches = new List<OnlineVarRef>();
        private ApplicationState _state = ApplicationState.none;

        public OnlineApplication(Guid applicationGuid)
        {
            ApplicationGuid = applicationGuid;
        }

        internal OnlineApplication(OnlineManager manager, Guid applicationGuid)
            : this(applicationGuid)
        {
            _manager = manager;
        }

        public Guid ApplicationGuid { get; }

        public bool IsLoggedIn { get; private set; }

        private OnlineDevice _device;

        /// <summary>
        /// The device the application runs on: it stands for the device object above the application in its open
        /// project, and is the online manager's device of that object.
        /// </summary>
        public IOnlineDevice OnlineDevice => _device ?? (_device = DeviceOf(DeviceObjectAbove()));

        private OnlineDevice DeviceOf(Guid deviceGuid) => deviceGuid != Guid.Empty && _manager != null
            ? (OnlineDevice)_manager.GetOnlineDevice(deviceGuid) : new OnlineDevice { DeviceObjectGuid = deviceGuid };

        public ApplicationState ApplicationState
        {
            get { return _state; }
            set
            {
                _state = value;
                ApplicationStateChanged?.Invoke(this, new OnlineEventArgs(ApplicationGuid));
            }
        }

        public event AfterApplicationResetEventHandler AfterApplicationReset;

        public event ApplicationStateChangedEventHandler ApplicationStateChanged;

        public event AfterApplicationLoginEventHandler AfterApplicationLogin;

        public event AfterApplicationLogoutEventHandler AfterApplicationLogout;

        public void Login() => Login(false);

        /// <summary>Tells the manager's listeners before and after; a listener's cancel exception is thrown.</summary>
        public bool Login(bool bDownload)
        {
            _manager?.OnLoggingIn(ApplicationGuid);
            IsLoggedIn = ((OnlineDevice)OnlineDevice).IsConnected = true;
            // The ids of the application the device holds (none before a download).
            CodeId = _downloaded?.CodeId ?? Guid.Empty;
            DataId = _downloaded?.DataId ?? Guid.Empty;
            // A logged-in application runs.
            ApplicationState = ApplicationState.run;
            try
            {
                _manager?.OnLoggedIn(ApplicationGuid);
            }
            catch (CancelledByUserException)
            {
                // A listener cancelled the login once it was made: the application is logged out.
                IsLoggedIn = false;
                ApplicationState = ApplicationState.none;
                return false;
            }
            AfterApplicationLogin?.Invoke(this, new OnlineEventArgs(ApplicationGuid));
            return true;
        }

        public void Logout()
        {
            _manager?.OnLoggingOut(ApplicationGuid);
            IsLoggedIn = false;
            ApplicationState = ApplicationState.none;
            _manager?.OnLoggedOut(ApplicationGuid);
            AfterApplicationLogout?.Invoke(this, new OnlineEventArgs(ApplicationGuid));
        }

        public void Reset(ResetOption option)
        {
            AfterApplicationReset?.Invoke(this, new OnlineResetEventArgs(ApplicationGuid, option));
        }

        /// <summary>Each variable's prepared value becomes its value, and its watches are told; device parameters go to the device.</summary>
        public void WriteVariables(IOnlineVarRef[] varRefs)
        {
            foreach (OnlineVarRef varRef in varRefs)
            {
                if (varRef.ExpressionText != null)
                    SetValue(varRef.ExpressionText, varRef.PreparedValue);
                else
                    ((OnlineDevice)OnlineDevice).WriteVariables(new IOnlineVarRef[] { varRef });
            }
        }

        /// <summary>Sets a variable as the running application would, and tells its watches.</summary>
        public void SetValue(string expression, object value)
        {
            _values[expression] = value;
            foreach (OnlineVarRef watch in _watches.ToArray())
            {
                if (string.Equals(watch.ExpressionText, expression, StringComparison.OrdinalIgnoreCase))
                {
                    watch.RaiseChanged();
                }
            }
        }

        internal OnlineVarRef Watch(_3S.ElreVia.Core.LanguageModel.IExpression expression)
        {
            var watch = new OnlineVarRef(this, expression);
            _watches.Add(watch);
            return watch;
        }

        internal void Unwatch(OnlineVarRef watch) => _watches.Remove(watch);

        internal bool TryGetValue(string expression, out object value) => _values.TryGetValue(expression, out value);

        private ApplicationInfo _downloaded;

        public Guid CodeId { get; private set; }

        public Guid DataId { get; private set; }

        public IOnlineApplicationInfo ReadApplicationInfo() => _downloaded;

        /// <summary>The device takes the application of the project with the ids of its code and data.</summary>
        internal void Download(string projectName, Guid codeId, Guid dataId)
        {
            _downloaded = new ApplicationInfo { ProjectName = projectName, CodeId = codeId, DataId = dataId };
            CodeId = codeId;
            DataId = dataId;
        }

        private readonly HashSet<string> _forced = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Each variable takes its prepared value and stays forced to it; its watches are told.</summary>
        public void ForceVariables(IOnlineVarRef[] varRefs)
        {
            foreach (OnlineVarRef varRef in varRefs)
            {
                _forced.Add(varRef.ExpressionText);
                SetValue(varRef.ExpressionText, varRef.PreparedValue);
            }
        }

        internal bool IsForced(string expression) => expression != null && _forced.Contains(expression);

        public IOnlineVarRef[] PreparedVarRefs => OnlineVarRef.Prepared.Where(watch => watch.Application == this).ToArray();

        private sealed class ApplicationInfo : IOnlineApplicationInfo
        {
            public string ProjectName { get; set; }

            public Guid CodeId { get; set; }

            public Guid DataId { get; set; }
        }

        private Guid DeviceObjectAbove()
        {
            var objectManager = Components.ComponentManager.Singleton.GetSystemInstance<Objects.IObjectManager>();
            var projects = Components.ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects;
            IProject project = projects?.Projects.FirstOrDefault(p => objectManager.ExistsObject(p.Handle, ApplicationGuid));
            Guid guid = ApplicationGuid;
            while (project != null && guid != Guid.Empty)
            {
                if (objectManager.GetObjectToRead(project.Handle, guid).Object is DeviceObject.IDeviceObject)
                    return guid;
                guid = objectManager.GetMetaObjectStub(project.Handle, guid).ParentObjectGuid;
            }
            return Guid.Empty;
        }
    }
}
