/*
 * Supplies a status bar field that shows how many clients are connected to the controller of the
 * active application. Engine and online UI events drive visibility. A project switch subscribes to
 * active application changes, and login, logout and application changes all call SetVisibility.
 * The status bar polls Text, which queries the device at most about once per second and caches the
 * formatted result in _text. ActiveOnlineApplication, set on login or on an application change, is
 * the state these paths share.
 */
using System;
using System.Drawing;
using System.Globalization;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.OnlineUI;
using CodeBase;
using CodeBase.Helper;
using Evsatro.DiagramEditor.Communication;
using Evsatro.Devices;
using Evsatro.Resources;
using Strings = Evsatro.Resources.Strings;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor {
    [TypeGuid("{FDA49DCE-D771-4BE9-A3E9-01BED0DD51D3}")]
    public class ConnectedClientsStatusField : ITextStatusField {
        /// <summary>
        /// Holds the callbacks that attach the event handlers; they are registered against IEngine
        /// and IOnlineUIServices here instead of being subscribed directly in the constructor.
        /// </summary>
        private readonly SystemInterfaceHooks _systemInterfaceHooks;
        /// <summary>
        /// Last formatted text; starts empty and keeps its previous value whenever a query is
        /// skipped or not possible.
        /// </summary>
        private string _text = string.Empty;
        /// <summary>
        /// Re-entry flag: a read of Text that arrives while a query is running gets the cached text
        /// instead of starting another query.
        /// </summary>
        private bool _isUpdatingText;
        /// <summary>
        /// Time of the last actual device query, not of the last read; it stays unchanged while not
        /// logged in or not connected, so the next read tries again at once.
        /// </summary>
        private DateTime _lastTextRequisitionTime;
        private static readonly TimeSpan MinimumTextRequisitionInterval = TimeSpan.FromSeconds(1);

        #region Constructor
        public ConnectedClientsStatusField() {
            this._systemInterfaceHooks = new SystemInterfaceHooks();
            this._systemInterfaceHooks.Add(typeof(IEngine), () => this.AttachEngine());
            this._systemInterfaceHooks.Add(typeof(IOnlineUIServices), () => this.AttachOnlineUIServices());
        }
        #endregion

        #region Public Properties
        public Color ForeColor {
            get { return Color.FromName("Black"); }
        }

        public Color BackColor {
            get { return Color.FromName("Transparent"); }
        }

        public int Width {
            get { return 200; }
        }

        public ICommand DoubleClickCommand {
            get {
                return null;
            }
        }

        public bool Visible { get; private set; }

        public string Text {
            get {
                DateTime now = DateTime.Now;
                // Strictly greater than one second: after a query at 0.0 s, reads at 0.5 s and 1.0
                // s return the cache and a read at 1.2 s queries again.
                bool isTimeToUptateText = (now - this._lastTextRequisitionTime) > MinimumTextRequisitionInterval;
                if (this._isUpdatingText || !isTimeToUptateText) {
                    return this._text;
                }

                try {
                    this._isUpdatingText = true;

                    // ActiveOnlineApplication is not cleared on logout, so the login and
                    // connection state are checked on every query.
                    if (this.OnlineDevice != null && this.ActiveOnlineApplication.IsLoggedIn && this.OnlineDevice.IsConnected) {
                        this._lastTextRequisitionTime = now;
                        int currentConnectedCountRead = ConnectedClientCommunicationService.GetConnectedClientsCount(this.OnlineDevice);
                        this.UpdateText(currentConnectedCountRead);
                    }
                }
                finally {
                    // Cleared in finally so that an exception from the query does not leave every
                    // later read returning the cache.
                    this._isUpdatingText = false;
                }

                return this._text;
            }
        }
        #endregion

        #region Properties

        private IOnlineApplication ActiveOnlineApplication { get; set; }

        private IOnlineDevice10 OnlineDevice {
            get {                
                return this.ActiveOnlineApplication?.OnlineDevice as IOnlineDevice10;
            }
        }
        #endregion

        #region Methods
        private void AttachEngine() {
            AP.Deps.Engine.Projects.AfterPrimaryProjectSwitched += this.OnPrimaryProjectSwitched;
        }

        private void AttachOnlineUIServices() {
            AP.Deps.OnlineUIServices.AfterLogin += this.OnAfterLogin;
            AP.Deps.OnlineUIServices.AfterLogout += this.OnAfterLogout;
        }

        private void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject) {
            if (newProject == null) {
                return;
            }

            AP.PrimaryProject.ActiveApplicationChanged += this.OnActiveApplicationChanged;
        }

        private void OnActiveApplicationChanged(IProject project) {
            IMetaObjectStub activeApplication = CodeObject.Finder.GetActiveApplication(project);
            // GetActiveApplication returns null when there is no active application; the field is
            // then hidden.
            if (activeApplication == null) {
                this.SetVisibility(false);
                return;
            }
            IOnlineApplication onlineApplication = AP.Deps.OnlineMgr.GetApplication(activeApplication.ObjectGuid);
            // Being logged in is enough here; unlike OnAfterLogin, no connected-client count is
            // required to request the field.
            if (onlineApplication.IsLoggedIn) {
                this.ActiveOnlineApplication = onlineApplication;
                this.SetVisibility(true);
            }
            else {
                this.SetVisibility(false);
            }
        }

        private void OnAfterLogin(object sender, OnlineUIServicesEventArgs e) {
            // With the NotReadClientConnects option set, a login neither stores the application
            // nor reads the count, so visibility stays as it was.
            if (ConfigurationOptions.NotReadClientConnects.Value) {
                return;
            }

            if (CommunicationServices.IsActiveApplication(e.OnlineApplicationGuid)) {
                this.ActiveOnlineApplication = AP.Deps.OnlineMgr.GetApplication(e.OnlineApplicationGuid);
                int connectionCount = ConnectedClientCommunicationService.GetConnectedClientsCount(this.OnlineDevice);
                // After login the field is only requested when at least one client is connected; a
                // count of zero leaves visibility unchanged.
                if (connectionCount > 0) {
                    this.SetVisibility(true);
                }
            }
        }

        private void OnAfterLogout(object sender, OnlineUIServicesEventArgs e) {
            if (CommunicationServices.IsActiveApplication(e.OnlineApplicationGuid)) {
                this.SetVisibility(false);
            }
        }

        private void SetVisibility(bool isVisible) {
            IMetaObjectStub activeApplication = CodeObject.Finder.GetActiveApplication(AP.PrimaryProject);

            // A request to show is still refused unless the active application has a Nexto PLC
            // device and is not in simulation mode; any false request hides the field.
            if (isVisible && Devices.NextoDeviceHelper.HasNextoPlcDevice(activeApplication)
                && !CoDeSysDeviceHelper.IsSimulationModeFrom(activeApplication)) {
                this.Visible = true;
            }
            else {
                this.Visible = false;
            }
        }

        private void UpdateText(int connectedClientsCount) {
            this._text = string.Format(CultureInfo.InvariantCulture, Strings.ConnectedClientsStatusFieldText, connectedClientsCount);
        }
        #endregion
    }
}
