// Stand-in for the host platform: an application on a device as the online manager sees it. The
// device answers in-process: its variables are values held here by expression, written through
// WriteVariables, and its files are held by the online device.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public class OnlineApplication : IOnlineApplication13
    {
        private readonly OnlineManager _manager;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<OnlineVarRef> _watches = new List<OnlineVarRef>();
        private ApplicationState _state = ApplicationState.none;

        public OnlineApplication()
        {
        }

        internal OnlineApplication(OnlineManager manager, Guid applicationGuid)
        {
            _manager = manager;
            ApplicationGuid = applicationGuid;
        }

        public bool IsLoggedIn { get; private set; }

        public Guid ApplicationGuid { get; }

        public ApplicationState ApplicationState
        {
            get { return _state; }
            set
            {
                _state = value;
                ApplicationStateChanged?.Invoke(this, new OnlineEventArgs(ApplicationGuid));
            }
        }

        public IOnlineDevice OnlineDevice { get; } = new OnlineDevice();

        public event ApplicationStateChangedEventHandler ApplicationStateChanged;

        public void Login() => Login(false);

        public bool Login(bool bDownload)
        {
            _manager?.OnLoggingIn(ApplicationGuid);
            IsLoggedIn = true;
            ApplicationState = ApplicationState.stop;
            _manager?.OnLoggedIn(ApplicationGuid);
            return true;
        }

        public void Logout()
        {
            _manager?.OnLoggingOut(ApplicationGuid);
            IsLoggedIn = false;
            ApplicationState = ApplicationState.none;
            _manager?.OnLoggedOut(ApplicationGuid);
        }

        /// <summary>Each reference's prepared value becomes the variable's value; its watches are told.</summary>
        public void WriteVariables(IOnlineVarRef[] varRefs)
        {
            foreach (OnlineVarRef varRef in varRefs)
            {
                SetValue(varRef.Expression, varRef.PreparedValue);
            }
        }

        /// <summary>Sets a variable as the running application would, and tells its watches.</summary>
        public void SetValue(string expression, object value)
        {
            _values[expression] = value;
            foreach (OnlineVarRef watch in _watches.ToArray())
            {
                if (string.Equals(watch.Expression, expression, StringComparison.OrdinalIgnoreCase))
                {
                    watch.RaiseChanged();
                }
            }
        }

        internal OnlineVarRef Watch(string expression)
        {
            var watch = new OnlineVarRef(this, expression);
            _watches.Add(watch);
            return watch;
        }

        internal bool TryGetValue(string expression, out object value) => _values.TryGetValue(expression, out value);
    }
}
