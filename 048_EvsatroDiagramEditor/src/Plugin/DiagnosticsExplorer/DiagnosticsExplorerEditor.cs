/*
 * Serves as both the editor and its view for a diagnostics page that shows device diagnostics at a
 * network address. The constructor builds the page control and subscribes to the page's address
 * storage, the application's idle loop and option changes; when the control is disposed, the two
 * global subscriptions are removed. SetObject must run before Reload, because it creates the
 * option helper that UpdateIpAddress reads. Option changes and failed lookups only raise a flag.
 * The next idle tick then refreshes the address, puts the active IP in the first address slot and
 * hands the list to the control.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using CodeBase.Helper;
using Evsatro.DiagramEditor.Communication;
using Evsatro.DiagramEditor.Communication.ResumeNetwork;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Forms.ModulePages.CPU;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.DiagnosticsExplorer
{
    [TypeGuid("B8143B7F-2C6F-407C-BC47-668793570B29")]
    public class DiagnosticsExplorerEditor : IEditorView, IEditor
    {
        #region Static Fields
        private const string ACTIVE_DEVICE_OPTION_KEY = "{7317CCB9-0F5F-4100-A108-9C6B2BE560B4}";
        private const string LAST_ACTIVE_DEVICE_ADDRESS = "LastActiveDeviceAddress";

        static readonly Regex IpRegEx = new Regex(@"^NX3[0-9]{3}_(?<IP>[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3})$", RegexOptions.Compiled);
        #endregion 

        #region Static Methods
        /// <summary>
        /// The address is chosen in one of three ways. With no net selected (-1), it refreshes the
        /// running IPs, pings them in order and returns the first that answers, else the first
        /// listed, or null if the list is empty; example: if A times out and B answers, B is
        /// returned. If the running list is null, it asks for the active device IP and parses it,
        /// returning null when that is empty. Otherwise the selection is an index into the channels
        /// of the active network configuration, with null when there is no configuration or no
        /// channel.
        /// </summary>
        static private IPAddress GetActiveIP()
        {
            if ((int)BehavioralHooks.Singleton.SelectedNetToDiagnosticsExplorer == -1)
            {
                CommunicationServices.Instance.GetAvaliableRunningIPs();
                var ips = CommunicationServices.Instance.RunningIPs;

                if (ips != null)
                {
                    using (Ping ping = new Ping())
                    {
                        foreach (var ip in ips)
                        {
                            var pingReply = ping.Send(ip);
                            if (pingReply.Status == IPStatus.Success)
                                return ip;
                        }
                        return ips.Length > 0 ? ips[0] : null;
                    }
                }
                else
                {
                    CommunicationServices.Instance.GetActiveDeviceIPAddress();
                    if (string.IsNullOrEmpty(CommunicationServices.Instance.ActiveDeviceIP) || string.IsNullOrEmpty(CommunicationServices.Instance.ActiveDeviceIP))
                        return null;

                    return IPAddress.Parse(CommunicationServices.Instance.ActiveDeviceIP);
                }
            }
            else
            {
                CommunicationServices.Instance.GetActiveNetworkConfigurationPLC();
                int selectedPlcIndex = (int)BehavioralHooks.Singleton.SelectedNetToDiagnosticsExplorer;
                NetworkConfiguration configuration = CommunicationServices.Instance.ActiveNetworkConfiguration;
                return configuration == null || configuration.ChannelsCount <= 0 ? null : configuration.Channels[selectedPlcIndex].IPAddress;
            }
        }
        #endregion

        #region Fields
        private OptionStorageHelper _helper;
        private IMetaObject _metaObject;
        private Guid _objectGuid;
        private int _projectHandle;
        private CpuPageControl _control;
        /// <summary>
        /// _isLoading guards the initial page load in Select; _isMustTryReloadIpAddress asks the
        /// idle handler to refresh the address.
        /// </summary>
        private bool _isLoading, _isMustTryReloadIpAddress;
        #endregion

        #region Constructors
        public DiagnosticsExplorerEditor()
        {
            _control = new CpuPageControl();
            _control.StoreAddresses += OnStoreAddresses;
            _control.Disposed += Control_Disposed;
            _control.ShowDiagnosticsPage();
            // Application.Idle and the option storage event keep a reference to this editor until
            // Control_Disposed unsubscribes it.
            Application.Idle += OnApplicationIdle;
            SystemInstances.OptionStorage.OptionChanged += OnOptionChanged;
        }
        #endregion

        #region From IView
        public Icon LargeIcon
        {
            get { return SmallIcon; }
        }

        public Control[] Panes
        {
            get { return null; }
        }

        public DockingPosition PossibleDockingPositions
        {
            get { return DockingPosition.Document; }
        }

        public Icon SmallIcon
        {
            get { return Icons.Diagnostic; }
        }
        #endregion

        #region From IEditorView

        public Guid ObjectGuid { get { return _objectGuid; } }

        public int ProjectHandle { get { return _projectHandle; } }

        public IEditor Editor
        {
            get { return this; }
        }

        public string Caption
        {
            get { return GetObjectToRead().Name; }
        }

        public Control Control
        {
            get { return _control; }
        }

        public DockingPosition DefaultDockingPosition
        {
            get { return DockingPosition.Document; }
        }

        public string Description
        {
            get { return Caption; }
        }

        public int ComparePositions(long nPosition1, long nPosition2)
        {
            return 0;
        }

        public void GetSelection(out long nPosition, out int nLength)
        {
            nPosition = -1;
            nLength = 0;
        }

        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        /// <summary>
        /// A position of -1 loads the plain diagnostics page once, and later -1 calls return early
        /// while _isLoading stays set. The first -1 call still goes on to the message lookup. Any
        /// position resolved in the message store navigates the page only when the result is a
        /// ModuleDataBase.
        /// </summary>
        public void Select(long nPosition, int nLength)
        {
            if (nPosition == -1)
            {
                if (_isLoading)
                    return;

                _control.ShowDiagnosticsPage();
                _isLoading = true;
            }

            object messageObject = MessageStore.GetMessageObject(nPosition);
            if (messageObject != null)
            {
                ModuleDataBase module = messageObject as ModuleDataBase;
                if (module != null)
                {
                    // If we are dealing with a cpu device we should activate the cpu device page. If we are dealing with on module or channel instead
                    // We should activate the channels page

                    // We cannot view the diagnostics on the cpu page itself, abusing of that and of the "IsCPUDevice" functionality
                    // We can check the metaobjectId of the module as all devices created using this function have as their parent the generic cpu
                    // We need to use string.Format, because the decimal delimiter depends on the current thread UI culture otherwise and this produces incorrect
                    // url string.
                    string extraText = string.Format(CultureInfo.InvariantCulture, module.MetaObject.ObjectGuid == CoDeSysDeviceHelper.GetCpuDevice(module.MetaObject.ProjectHandle).MetaObject.ObjectGuid ?
                        "list=details&instance={0}&producer={1}&channel=0&info=diagnostic&randomid={2}" :
                        "list=channels&instance={0}&producer={1}&info=diagnostic&randomid={2}", module.InstanceId, module.ProducerID, DateTime.Now.Ticks);
                    // The ticks value in the query makes each generated string differ from earlier
                    // ones, even for the same module.
                    _control.ShowDiagnosticsPage(extraText);
                }
            }
        }

        public void UnmarkAll(object tag)
        {
        }

        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            // No standard command is supported
            return false;
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        /// <summary>
        /// A cached read-only object is replaced by a modifiable one; GetObjectToRead reuses
        /// whatever is cached.
        /// </summary>
        public IMetaObject GetObjectToModify()
        {
            if (_metaObject == null || !_metaObject.IsToModify)
                _metaObject = SystemInstances.ObjectMgr.GetObjectToModify(_projectHandle, _objectGuid);
            return _metaObject;
        }

        public IMetaObject GetObjectToRead()
        {
            if (_metaObject == null)
                _metaObject = SystemInstances.ObjectMgr.GetObjectToRead(_projectHandle, _objectGuid);
            return _metaObject;
        }

        /// <summary>
        /// Carries the same link demand as UpdateIpAddress, which it calls. Clearing the cache
        /// first means the next read fetches the object again.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public void Reload()
        {
            _metaObject = null;
            UpdateIpAddress();
        }

        /// <summary>
        /// Only a modifiable object is written back, with the commit flag and this editor as the
        /// sender. The cache is then dropped so later reads fetch the object again.
        /// </summary>
        public void Save(bool bCommit)
        {
            if (_metaObject != null && _metaObject.IsToModify)
            {
                SystemInstances.ObjectMgr.SetObject(_metaObject, bCommit, this);
                _metaObject = null;
            }
        }

        /// <summary>
        /// The option helper is keyed by the project and the first device of the given category, or
        /// by Guid.Empty when none exists, so the stored addresses follow that device.
        /// </summary>
        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            _projectHandle = nProjectHandle;
            _objectGuid = objectGuid;

            var cpuDevice = CoDeSysDeviceHelper.GetFirstDeviceByCategory(nProjectHandle, 43000, false);
            var cpuGuid = cpuDevice != null ? cpuDevice.MetaObject.ObjectGuid : Guid.Empty;
            _helper = new OptionStorageHelper(nProjectHandle, cpuGuid);
        }
        #endregion

        #region From Object
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            if (obj != null && GetType() == obj.GetType())
            {
                var editor = obj as DiagnosticsExplorerEditor;
                return _projectHandle == editor._projectHandle && _objectGuid.Equals(editor._objectGuid);
            }

            return false;
        }

        /// <summary>
        /// Example: handle 5 gives 396 * 23 = 9108 plus the GUID hash, and overflow wraps without
        /// error.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the same fields that Equals compares.
            return unchecked((17 * 23 + _projectHandle.GetHashCode()) * 23 + _objectGuid.GetHashCode());
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the stored addresses and overwrites the first with the active IP, so the list must
        /// hold at least one entry. If no IP is found, the flag schedules another attempt on the
        /// next idle tick.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        private void UpdateIpAddress()
        {
            var addresses = _helper.LoadAddresses();

            var ip = GetActiveIP();
            if (ip != null)
                addresses[0] = ip.ToString();
            else
                _isMustTryReloadIpAddress = true;

            _control.SetupAddresses(addresses);
        }

        /// <summary>
        /// Removes the global subscriptions, so the static idle event no longer keeps this editor
        /// alive once its control is gone.
        /// </summary>
        private void Control_Disposed(object sender, EventArgs e)
        {
            SystemInstances.OptionStorage.OptionChanged -= OnOptionChanged;
            Application.Idle -= OnApplicationIdle;
        }

        /// <summary>
        /// Forwards the control's address list and selected index to the option helper, which
        /// exists only after SetObject.
        /// </summary>
        private void OnStoreAddresses(object sender, StoreAddressEventArgs e)
        {
            _helper.StoreAddresses(e.Addresses, e.SelectedIndex);
        }

        /// <summary>
        /// Reacts only when both the option key name and the value match the two constants; any
        /// other option is ignored.
        /// </summary>
        private void OnOptionChanged(object sender, OptionEventArgs e)
        {
            if (e.OptionKey.Name == ACTIVE_DEVICE_OPTION_KEY && e.Value == LAST_ACTIVE_DEVICE_ADDRESS)
                _isMustTryReloadIpAddress = true;
        }

        /// <summary>
        /// The flag is cleared after the refresh, so a failed lookup inside this handler, which
        /// sets the flag again, does not cause another try. The next try waits for an option change
        /// or a failed Reload.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            if (_isMustTryReloadIpAddress)
            {
                UpdateIpAddress();
                _isMustTryReloadIpAddress = false;
            }
        }
        #endregion
    }
}
