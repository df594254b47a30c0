/*
 * Discovers devices on each Ethernet adapter through a native discovery library, lists them, and
 * lets the user identify a device, rewrite its IP settings, copy its settings into the project's
 * network configuration, or set up a gateway and log on. Discovery runs on a thread-pool thread,
 * and every UI change it causes is posted back through the synchronization context captured in the
 * constructor. Devices that pass the id filter go into a cache, which feeds both the list box and
 * the model filter combo. The new-settings fields are validated into an ErrorProvider, whose
 * messages the apply handler checks before any write. Scanning starts on Load, so the flags set by
 * the constructors are in place before discovery reads them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CodeBase;
using CodeBase.Guids;
using CodeBase.Enuns;
using iptb;
using Evsatro.Devices;
using Evsatro.Utilities;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.OnlineHelp;
using Evsatro.DiagramEditor.Plugin.Gateway;

namespace Evsatro.DiagramEditor.Plugin.ScanNetwork
{
    public class ScanNetwork : Form, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Base name shared by gateway creation during log-on and by the cleanup that removes those
        /// gateways when connecting fails.
        /// </summary>
        private const string _gatewayBaseName = "EasyConnectionGateway";

        /// <summary>
        /// Runs a discovery on the named interface and returns how many devices answered;
        /// ScanDevices adds this to its running total.
        /// </summary>
        [DllImport("ndp_lib.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ndp_discovery_devices([MarshalAs(UnmanagedType.LPStr)] string name);

        /// <summary>
        /// Copies the device at an index from the latest discovery into the struct; the caller
        /// treats only 0 as success.
        /// </summary>
        [DllImport("ndp_lib.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ndp_discovery_device(int deviceIndex, [In, Out] ref NdpDeviceMarshal device);

        /// <summary>
        /// Sends the identify request to the device with this MAC on this interface; the handler
        /// treats any nonzero result as failure.
        /// </summary>
        [DllImport("ndp_lib.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ndp_identify_device([MarshalAs(UnmanagedType.LPStr)] string name, byte[] mac);

        /// <summary>
        /// Writes new IP settings to the device addressed by interface and MAC; OnApplyButtonClick
        /// maps the returned code to a message.
        /// </summary>
        [DllImport("ndp_lib.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ndp_set_ip([MarshalAs(UnmanagedType.LPStr)] string name, byte[] mac, ref NdpIpMarshal ip);

        /// <summary>
        /// Sets the discovery timeout; ScanDevices sets it to 1000 before it walks the adapters.
        /// </summary>
        [DllImport("ndp_lib.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ndp_discovery_set_timeout(uint time);

        /// <summary>
        /// Taken from the constructing thread, so the form must be created on the UI thread for
        /// RunOnUiThread to marshal work back to it.
        /// </summary>
        private readonly SynchronizationContext _syncContext;
        /// <summary>
        /// Every device accepted during the last scan, unfiltered by model; the list box shows a
        /// filtered view of it and the label shows both counts.
        /// </summary>
        private readonly List<NdpDevice> _devicesCache = new List<NdpDevice>();
        /// <summary>
        /// When true, the scan keeps every discovered device instead of only those whose Id is in
        /// LazyValidDeviceIds.
        /// </summary>
        private readonly bool _showAllDevices;
        /// <summary>
        /// Ids of repository device descriptions whose identification type is 4096; built the first
        /// time a scanned device is checked, then reused for the form's lifetime.
        /// </summary>
        private readonly Lazy<string[]> LazyValidDeviceIds = new Lazy<string[]>(() => (from devDesc in ((System.Collections.IEnumerable)AP.DeviceRepository.GetAllDevices()).Cast<_3S.ElreVia.DeviceObject.IDeviceDescription>() where devDesc.DeviceIdentification.Type == 4096 select devDesc.DeviceIdentification.Id).ToArray());
        /// <summary>
        /// True from the start of a scan until its final UI post, so UpdateDevicesLabel does not
        /// overwrite the progress text.
        /// </summary>
        private bool _isFillingDevicesList;
        /// <summary>
        /// Stays true until a device is first shown; until then the new-settings fields are zeroed
        /// on reset and seeded from the first selected device.
        /// </summary>
        private bool _isFirstDeviceSelected;
        /// <summary>
        /// Suppresses the filter combo's change handler while its data source is rebuilt.
        /// </summary>
        private bool _isUpdatingFilterByModel;

        /// <summary>
        /// Owns the error provider and tooltips, which Dispose releases.
        /// </summary>
        private IContainer components;
        private GroupBox curDeviceConfigGroup;
        private Label curDeviceModelLabel;
        private TextBox curDeviceModelTextbox;
        private Button identifyDeviceButton;
        private Label curDeviceIpAddressLabel;
        private GroupBox newDeviceConfigGroup;
        private CheckBox newDeviceObtainIpCheck;
        private Label newDeviceGatewayLabel;
        private Label newDeviceSubMaskLabel;
        private Label newDeviceIpAddressLabel;
        private Button applyButton;
        private ListBox devicesListBox;
        private IPTextBox newDeviceGateway;
        private IPTextBox newDeviceSubMask;
        private IPTextBox newDeviceIpAddress;
        private ErrorProvider errorProvider;
        private IPTextBox curDeviceSubMask;
        private IPTextBox curDeviceIpAddress;
        private Label curDeviceSubMaskLabel;
        private TableLayoutPanel newDeviceConfigLayout;
        private TableLayoutPanel newDeviceAddressConfigLayout;
        private TableLayoutPanel mainLayout;
        private FlowLayoutPanel newDeviceButtonsLayout;
        private TableLayoutPanel settingsLayout;
        private TableLayoutPanel curDeviceConfigLayout;
        private FlowLayoutPanel curDeviceButtonsLayout;
        private FlowLayoutPanel deviceSettingsLayout;
        private Label devicesLabel;
        private TableLayoutPanel devicesToolsLayout;
        private FlowLayoutPanel filterByModelLayout;
        private Label filterByModelLabel;
        private ComboBox filterByModelCombo;
        private IPTextBox curDeviceGateway;
        private Label curDeviceGatewayLabel;
        private CheckBox curDeviceObtainIpCheck;
        private TextBox curDeviceVersionTextbox;
        private Label curDeviceVersionLabel;
        private TableLayoutPanel devicesLayout;
        private TextBox curDeviceMacAddressTextbox;
        private Label curDeviceMacAddressLabel;
        private Button refreshButton;
        private FlowLayoutPanel curDeviceObtainIpLayout;
        private Label curDeviceObtainIpLabel;
        private Button btnApplyToNet1;
        private Button btnLogin;
        private ToolTip toolTipApplyToNet1;
        private ToolTip toolTipLogin;

        /// <summary>
        /// Calls UpdateDeviceConfigurations with an empty list, so both panels start disabled and
        /// zeroed; the filter combo starts with only the "all" entry.
        /// </summary>
        public ScanNetwork()
        {
            InitializeComponent();
            Icon = ((ICommandManager)AP.CommandManager)?.GetCommand(CommandGuids.ScanNetworkCommandGuid).SmallIcon;
            _syncContext = SynchronizationContext.Current;
            _isFirstDeviceSelected = true;
            UpdateDeviceConfigurations();
            UpdateFilterByModelCombo();
        }

        /// <summary>
        /// _showAllDevices is assigned after the chained constructor runs, which is early enough
        /// because scanning waits for the Load event.
        /// </summary>
        public ScanNetwork(bool showAllDevices) : this()
        {
            _showAllDevices = showAllDevices;
        }

        /// <summary>
        /// No keyword is supplied; help is located by the URL below.
        /// </summary>
        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        /// <summary>
        /// Returns a fixed help-file topic path.
        /// </summary>
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.EasyConnection.chm::/Easy_Connection.htm";
        }

        /// <summary>
        /// Both project-related buttons are enabled only when the primary project contains the PLC
        /// device that ApplySelectedDeviceToNet1 and log-on look up.
        /// </summary>
        private void RefreshButtonsEnableState()
        {
            if (!Evsatro.Devices.CoDeSysDeviceHelper.HasNextoPlcDevice(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject))
            {
                btnApplyToNet1.Enabled = false;
                btnLogin.Enabled = false;
                return;
            }

            btnApplyToNet1.Enabled = true;
            btnLogin.Enabled = true;
        }

        /// <summary>
        /// Only zeroes the fields before the first device is shown, so values the user typed
        /// survive a later rescan that clears the selection.
        /// </summary>
        private void ResetNewDeviceAddresses()
        {
            if (_isFirstDeviceSelected)
            {
                newDeviceObtainIpCheck.Checked = false;
                newDeviceIpAddress.Text = "0.0.0.0";
                newDeviceSubMask.Text = "0.0.0.0";
                newDeviceGateway.Text = "0.0.0.0";
            }
        }

        /// <summary>
        /// Clears the read-only panel that shows the selected device's reported settings.
        /// </summary>
        private void ResetCurrentDeviceAddresses()
        {
            curDeviceObtainIpCheck.Checked = false;
            curDeviceIpAddress.Text = "0.0.0.0";
            curDeviceSubMask.Text = "0.0.0.0";
            curDeviceGateway.Text = "0.0.0.0";
            curDeviceMacAddressTextbox.Text = string.Empty;
        }

        private void ResetCurrentDeviceConfiguations()
        {
            curDeviceModelTextbox.Text = string.Empty;
            curDeviceVersionTextbox.Text = string.Empty;
            ResetCurrentDeviceAddresses();
        }

        private void ResetNewDeviceConfiguations()
        {
            ResetNewDeviceAddresses();
        }

        /// <summary>
        /// Scans as soon as the dialog loads, so the list fills without a click.
        /// </summary>
        private void OnScanNetworkLoad(object sender, EventArgs e)
        {
            ScanDevices();
        }

        private void OnRefreshButtonClick(object sender, EventArgs e)
        {
            ScanDevices();
        }

        /// <summary>
        /// The catch covers failures from the native call itself, which report the same message as
        /// a nonzero result.
        /// </summary>
        private void OnIdentifyDeviceButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (devicesListBox.SelectedIndex < 0)
                {
                    return;
                }

                NdpDevice ndpDevice = (NdpDevice)devicesListBox.SelectedItem;
                if (ndp_identify_device(ndpDevice.InterfaceName, ndpDevice.MacAddressBytes) != 0)
                {
                    ShowError(Strings.EasyConnection_ErrorIdentityDevice);
                    return;
                }
            }
            catch
            {
                ShowError(Strings.EasyConnection_ErrorIdentityDevice);
            }
        }

        private int GetIpAddress(IPTextBox ip)
        {
            return BitConverter.ToInt32(System.Net.IPAddress.Parse(ip.Text).GetAddressBytes().Reverse().ToArray(), 0);
        }

        /// <summary>
        /// Writes the new-settings fields to the selected device after three guards: something is
        /// selected, no validation error is pending, and the user confirms the warning.
        /// </summary>
        private void OnApplyButtonClick(object sender, EventArgs e)
        {
            if (devicesListBox.SelectedIndex < 0)
            {
                ShowError(Strings.ScanNetwork_NoDeviceWasSelected);
                return;
            }

            // True if any of the four new-settings controls still has an ErrorProvider message
            // from OnIpAddressValidating.
            if (new Control[] { newDeviceIpAddress, newDeviceSubMask, newDeviceGateway, newDeviceObtainIpCheck }.Select(c => !string.IsNullOrEmpty(errorProvider.GetError(c))).Aggregate(false, (acum, error) => acum || error))
            {
                ShowError(Strings.ScanNetwork_ThereAreErrors);
                return;
            }

            if (!ShowApplyPrompt())
            {
                return;
            }

            try
            {
                NdpIpMarshal ipMarshal;
                // With DHCP checked, config_type 1 is sent and all addresses are zero; otherwise
                // config_type 0 carries the three parsed addresses.
                if (newDeviceObtainIpCheck.Checked)
                {
                    ipMarshal.config_type = 1;
                    ipMarshal.ip = 0;
                    ipMarshal.netmask = 0;
                    ipMarshal.gateway = 0;
                }
                else
                {
                    ipMarshal.config_type = 0;
                    ipMarshal.ip = GetIpAddress(newDeviceIpAddress);
                    ipMarshal.netmask = GetIpAddress(newDeviceSubMask);
                    ipMarshal.gateway = GetIpAddress(newDeviceGateway);
                }

                NdpDevice ndpDevice = (NdpDevice)devicesListBox.SelectedItem;
                // The result code picks the message: 0 is success, 1 to 3 the generic error, 4
                // ErrorCPURun, 5 and 6 ErrorConfigIpDynamic, 7 ErrorSuportEasyConnection, anything
                // else ErrorConfigDevice.
                switch (ndp_set_ip(ndpDevice.InterfaceName, ndpDevice.MacAddressBytes, ref ipMarshal))
                {
                    case 0:
                        ShowInformation(Strings.EasyConnection_Sucess);
                        ndpDevice.DhcpState = newDeviceObtainIpCheck.CheckState;
                        ndpDevice.IpAddress = newDeviceIpAddress.Text;
                        ndpDevice.SubnetMask = newDeviceSubMask.Text;
                        ndpDevice.Gateway = newDeviceGateway.Text;
                        UpdateDeviceConfigurations();
                        break;

                    case 1:
                    case 2:
                    case 3:
                        ShowError(Strings.EasyConnection_Error);
                        break;

                    case 4:
                        ShowError(Strings.EasyConnection_ErrorCPURun);
                        break;

                    case 5:
                    case 6:
                        ShowError(Strings.EasyConnection_ErrorConfigIpDynamic);
                        break;

                    case 7:
                        ShowError(Strings.EasyConnection_ErrorSuportEasyConnection);
                        break;

                    default:
                        ShowError(Strings.EasyConnection_ErrorConfigDevice);
                        break;
                }
            }
            catch
            {
                ShowError(Strings.EasyConnection_ErrorConfigDevice);
            }
        }

        /// <summary>
        /// Errors are raised as exceptions so a single catch shows them; the success message
        /// appears only when no exception occurred.
        /// </summary>
        private void OnApplyToNet1ButtonClick(object sender, EventArgs e)
        {
            bool operationSucess = false;
            // Re-evaluated first because the project may have changed since the selection, and the
            // Enabled check below relies on it.
            RefreshButtonsEnableState();
            try
            {
                if (devicesListBox.SelectedIndex < 0)
                {
                    throw new Exception(Strings.ScanNetwork_NoDeviceWasSelected);
                }

                if (!btnApplyToNet1.Enabled)
                {
                    throw new Exception(Strings.ScanNetwork_NoNet1Available);
                }

                ApplySelectedDeviceToNet1((NdpDevice)devicesListBox.SelectedItem);
                operationSucess = true;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                ShowError(exception.Message);
            }
            finally
            {
                if (operationSucess)
                {
                    VeltebexMessageBox.ShowMessage(Strings.ScanNetwork_ApplyNetSucess);
                }
            }
        }

        /// <summary>
        /// Copies the device's current IP, mask and gateway into the project by running a command
        /// batch. If the scanned device's Id differs from the project PLC's identification Id, the
        /// user must confirm; answering No throws OperationCanceledException, which both callers
        /// treat as a silent abort.
        /// </summary>
        private void ApplySelectedDeviceToNet1(NdpDevice deviceSelected)
        {
            NdpDevice selectedNdpDevice = deviceSelected;

            string NextOEcuId = Evsatro.Devices.CoDeSysDeviceHelper.GetNextoPlcDevice(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle, false).DeviceIdentification.Id;

            if (selectedNdpDevice.Id != NextOEcuId)
            {
                if(VeltebexMessageBox.ShowQuestion(Strings.ScanNetwork_ApplingDiferentCpInfo, MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    throw new OperationCanceledException();
                }
            }

            // Batch arguments in order: a fixed "1", then the device's IP address, subnet mask and
            // gateway as dotted text.
            string[] commandArguments = new string[]
                {
                    "1",
                    selectedNdpDevice.IpAddress, 
                    selectedNdpDevice.SubnetMask,
                    selectedNdpDevice.Gateway
                };

            _3S.ElreVia.Core.SystemInstances.Engine.CommandManager.GetCommand(new Guid("{95507369-b7bd-44df-88c9-b38dd0ad6ac7}")).ExecuteBatch(commandArguments);
        }

        /// <summary>
        /// Copies the device settings into the project, builds a gateway for the project's PLC,
        /// connects to the device's IP through it, and then runs the standard log-on command.
        /// </summary>
        private void OnLoginButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Button state is refreshed before it is checked, as in OnApplyToNet1ButtonClick.
                RefreshButtonsEnableState();
                if (this.devicesListBox.SelectedIndex < 0)
                {
                    throw new Exception(Strings.ScanNetwork_NoDeviceWasSelected);
                }

                if (!btnLogin.Enabled)
                {
                    throw new Exception(Strings.ScanNetwork_NoNet1Available);
                }

                NdpDevice selectedNdpDevice = (NdpDevice)devicesListBox.SelectedItem;

                //Performs config on controller to guarantee 
                try
                {
                    // Declining the different-device question ends the log-on quietly, without an
                    // error message.
                    ApplySelectedDeviceToNet1(selectedNdpDevice);
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                //Obtains controller object
                IDeviceObject cpuObject = Evsatro.Devices.CoDeSysDeviceHelper.GetNextoPlcDevice(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle, false);

                //Tries to config gateway and connect
                try
                {
                    // Any failure while configuring, looking up or connecting removes every
                    // gateway with the shared base name, so a failed attempt leaves none behind
                    // before the generic error is raised.
                    GatewayConfiguration.ConfigureGateway(cpuObject.MetaObject.ObjectGuid, _gatewayBaseName, null);

                    IGateway gateway = (IGateway)GatewayConfiguration.GetGateway(selectedNdpDevice.IpAddress);

                    gateway.Connect();
                }
                catch
                {
                    GatewayConfiguration.RemoveAllGatewayWithBaseName(_gatewayBaseName);
                    throw new Exception(Strings.ScanNetwork_UnableToConfigureorCreateGateway);
                }

                ((ICommandManager2)_3S.ElreVia.Core.SystemInstances.Engine.CommandManager).ExecuteStandardCommand(CommandGuids.LogOnCommandGuid, false);
            }
            catch (Exception exception)
            {
                ShowError(exception.Message);
            }
        }

        /// <summary>
        /// Refreshes both the displayed settings and the project-related buttons on every selection
        /// change, including the change to no selection when the list is cleared.
        /// </summary>
        private void OnDevicesListSelectIndexChanged(object sender, EventArgs e)
        {
            UpdateDeviceConfigurations();
            RefreshButtonsEnableState();
        }

        /// <summary>
        /// Wired to the Validating event of all four new-settings controls; it checks all four
        /// together so a change in one can clear or set errors on the others.
        /// </summary>
        private void OnIpAddressValidating(object sender, CancelEventArgs e)
        {
            // Built as a static single-system configuration and validated by EthernetHelper, which
            // stores a message for each field it rejects.
            EthernetData ethernetData = new EthernetData(IpMethodEnum.Static, -1, false);
            ethernetData.AddField(EthernetFieldsEnum.IPAddress, newDeviceIpAddressLabel.Text, newDeviceIpAddress.Text);
            ethernetData.AddField(EthernetFieldsEnum.Mask, newDeviceSubMaskLabel.Text, newDeviceSubMask.Text);
            ethernetData.AddField(EthernetFieldsEnum.Gateway, newDeviceGatewayLabel.Text, newDeviceGateway.Text);
            ethernetData.AddField(EthernetFieldsEnum.dhcpEnaled, newDeviceObtainIpCheck.Text, newDeviceObtainIpCheck.Checked.ToString(CultureInfo.InvariantCulture));

            EthernetHelper.ValidateEthernetData(ethernetData, RedundancyInfoEnum.SingleSystem, false);

            // With DHCP on, the address fields are ignored, so their errors are cleared whatever
            // the validator said; the DHCP field's own error is always applied.
            if (newDeviceObtainIpCheck.Checked)
            {
                errorProvider.SetError(newDeviceIpAddress, string.Empty);
                errorProvider.SetError(newDeviceSubMask, string.Empty);
                errorProvider.SetError(newDeviceGateway, string.Empty);
            }
            else
            {
                errorProvider.SetError(newDeviceIpAddress, ethernetData.GetFieldErrorMessage(EthernetFieldsEnum.IPAddress).ShortMessage);
                errorProvider.SetError(newDeviceSubMask, ethernetData.GetFieldErrorMessage(EthernetFieldsEnum.Mask).ShortMessage);
                errorProvider.SetError(newDeviceGateway, ethernetData.GetFieldErrorMessage(EthernetFieldsEnum.Gateway).ShortMessage);
            }

            errorProvider.SetError(newDeviceObtainIpCheck, ethernetData.GetFieldErrorMessage(EthernetFieldsEnum.dhcpEnaled).ShortMessage);
        }

        /// <summary>
        /// Checking DHCP zeroes the address fields and locks them; unchecking only unlocks them and
        /// keeps the zeros.
        /// </summary>
        private void OnNewDeviceObtainIpChanged(object sender, EventArgs e)
        {
            if (newDeviceObtainIpCheck.Checked)
            {
                newDeviceIpAddress.Text = "0.0.0.0";
                newDeviceSubMask.Text = "0.0.0.0";
                newDeviceGateway.Text = "0.0.0.0";
                newDeviceAddressConfigLayout.Enabled = false;
            }
            else
            {
                newDeviceAddressConfigLayout.Enabled = true;
            }
        }

        /// <summary>
        /// Rebuilds the list from the cache using the newly chosen model, then restores the
        /// previous selection if that device is still listed.
        /// </summary>
        private void OnFilterByModelComboSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isUpdatingFilterByModel)
            {
                NdpDevice selectedDevice = (NdpDevice)devicesListBox.SelectedItem;
                devicesListBox.Items.Clear();
                foreach (NdpDevice cachedDevice in _devicesCache)
                {
                    AddDeviceToList(cachedDevice);
                }

                devicesListBox.SelectedItem = selectedDevice;
                UpdateDevicesLabel();
            }
        }

        /// <summary>
        /// With a selection, fills the current panel and enables both groups; the first time a
        /// device is shown, its addresses also seed the new-settings fields. Without a selection,
        /// both panels are reset and disabled.
        /// </summary>
        private void UpdateDeviceConfigurations()
        {
            if (devicesListBox.SelectedIndex >= 0)
            {
                NdpDevice ndpDevice = (NdpDevice)devicesListBox.SelectedItem;
                curDeviceModelTextbox.Text = ndpDevice.Model;
                // Shown in the four-part form built by ConvertHexToVersion.
                curDeviceVersionTextbox.Text = ndpDevice.Version.ToString();
                curDeviceObtainIpCheck.CheckState = ndpDevice.DhcpState;
                curDeviceIpAddress.Text = ndpDevice.IpAddress;
                curDeviceSubMask.Text = ndpDevice.SubnetMask;
                curDeviceGateway.Text = ndpDevice.Gateway;
                curDeviceMacAddressTextbox.Text = ndpDevice.MacAddressText;
                curDeviceConfigGroup.Enabled = true;
                newDeviceConfigGroup.Enabled = true;
                if (_isFirstDeviceSelected)
                {
                    newDeviceIpAddress.Text = ndpDevice.IpAddress;
                    newDeviceSubMask.Text = ndpDevice.SubnetMask;
                    newDeviceGateway.Text = ndpDevice.Gateway;
                    _isFirstDeviceSelected = false;
                }
            }
            else
            {
                ResetCurrentDeviceConfiguations();
                ResetNewDeviceConfiguations();
                curDeviceConfigGroup.Enabled = false;
                newDeviceConfigGroup.Enabled = false;
            }
        }

        /// <summary>
        /// Clears the cache and list on the UI thread, then discovers on a pool thread. Each device
        /// is built and filtered inside a UI post, and the cleanup post re-enables refresh and
        /// rebuilds the model filter.
        /// </summary>
        private void ScanDevices()
        {
            _isFillingDevicesList = true;
            refreshButton.Enabled = false;
            _devicesCache.Clear();
            devicesListBox.Items.Clear();
            UpdateDeviceConfigurations();
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    ReportScanProgress(0, 0, 0, 0);
                    ndp_discovery_set_timeout(1000u);
                    int adapterIndex = 0;
                    int devicesCount = 0;
                    NetworkInterface[] adapters = (from adapter in NetworkInterface.GetAllNetworkInterfaces()
                                                   where adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                                                   select adapter).ToArray();
                    foreach (NetworkInterface networkInterface in adapters)
                    {
                        // Progress before each adapter is queried, e.g. adapter 2 of 2 with the 3
                        // devices already found shown as 3/3.
                        ReportScanProgress(++adapterIndex, adapters.Length, devicesCount, devicesCount);
                        string interfaceName = "//DeviceNPF_" + networkInterface.Id;
                        int foundDevices = ndp_discovery_devices(interfaceName);
                        int firstDeviceIndex = devicesCount;
                        devicesCount += foundDevices;
                        // After discovery the device total grows by this adapter's count. If the
                        // second adapter finds 2 devices after 3 earlier ones, firstDeviceIndex is
                        // 3 and the total is 5, and the per-device reports below then show 4/5 and
                        // 5/5.
                        ReportScanProgress(adapterIndex, adapters.Length, firstDeviceIndex, devicesCount);
                        foreach (int deviceIndex in Enumerable.Range(0, foundDevices))
                        {
                            // Stops reading more devices from this adapter once the form is
                            // closing; posted work is dropped by RunOnUiThread anyway.
                            if (Disposing || IsDisposed)
                            {
                                break;
                            }

                            NdpDeviceMarshal deviceMarshal = default(NdpDeviceMarshal);
                            if (ndp_discovery_device(deviceIndex, ref deviceMarshal) == 0)
                            {
                                // The cache and list are touched only inside this post, so they
                                // are changed only on the UI thread.
                                RunOnUiThread(delegate
                                {
                                    NdpDevice ndpDevice = new NdpDevice(deviceMarshal, interfaceName);
                                    if (_showAllDevices || LazyValidDeviceIds.Value.Contains(ndpDevice.Id))
                                    {
                                        _devicesCache.Add(ndpDevice);
                                        AddDeviceToList(ndpDevice);
                                    }
                                });
                            }
                            ReportScanProgress(adapterIndex, adapters.Length, firstDeviceIndex + deviceIndex + 1, devicesCount);
                        }
                    }
                }
                catch (Exception)
                {
                    RunOnUiThread(delegate
                    {
                        ShowError(Strings.EasyConnection_Error);
                    });
                }
                finally
                {
                    // Runs whether the scan succeeded or not, so the refresh button always comes
                    // back and the label returns to counts.
                    RunOnUiThread(delegate
                    {
                        _isFillingDevicesList = false;
                        refreshButton.Enabled = true;
                        UpdateFilterByModelCombo();
                    });
                }
            });
        }

        /// <summary>
        /// Shows how many devices the filter lets through against the total cached, e.g. 2 and 5
        /// with one model selected.
        /// </summary>
        private void UpdateDevicesLabel()
        {
            if (!_isFillingDevicesList)
            {
                devicesLabel.Text = string.Format(Strings.ScanNetwork_Devices, devicesListBox.Items.Count, _devicesCache.Count);
            }
        }

        /// <summary>
        /// Rebuilds the filter entries from the cache: an "all" entry with a null Id, then one
        /// entry per non-empty model in name order, taking the Id of its first device.
        /// </summary>
        private void UpdateFilterByModelCombo()
        {
            try
            {
                _isUpdatingFilterByModel = true;
                object selectedItem = filterByModelCombo.SelectedItem;
                // The BindingSource and member names are set only on the first call; later calls
                // reuse it and just refill it.
                if (!(filterByModelCombo.DataSource is BindingSource bindingSource))
                {
                    bindingSource = new BindingSource(new List<DeviceFilterModel>(), null);
                    filterByModelCombo.DisplayMember = "Model";
                    filterByModelCombo.ValueMember = "Id";
                    filterByModelCombo.DataSource = bindingSource;
                }

                bindingSource.Clear();
                bindingSource.Add(new DeviceFilterModel
                {
                    Model = Strings.ScanNetwork_All,
                    Id = null
                });
                DeviceFilterModel[] array = (from device in _devicesCache
                                             where !string.IsNullOrEmpty(device.Model)
                                             group device by device.Model into g
                                             orderby g.Key
                                             select new DeviceFilterModel
                                             {
                                                 Model = g.Key,
                                                 Id = g.First().Id
                                             }).ToArray();
                foreach (DeviceFilterModel item in array)
                {
                    bindingSource.Add(item);
                }

                // The guard is lowered before the selection is restored, so that change does run
                // the handler and refilter the list; the finally block lowers it again if an
                // exception occurs.
                _isUpdatingFilterByModel = false;
                if (selectedItem != null)
                {
                    filterByModelCombo.SelectedItem = selectedItem;
                }
                else if (bindingSource.Count > 0)
                {
                    filterByModelCombo.SelectedIndex = 0;
                }
            }
            finally
            {
                _isUpdatingFilterByModel = false;
            }

            UpdateDevicesLabel();
        }

        /// <summary>
        /// Only formats and posts the two-line progress text, so it is safe to call from the
        /// scanning thread.
        /// </summary>
        private void ReportScanProgress(int adapter, int adaptersCount, int device, int devicesCount)
        {
            RunOnUiThread(delegate
            {
                devicesLabel.Text = string.Format("{0}\r\n{1}", string.Format(Evsatro.Resources.Strings.ScanNetwork_ScanningDevicesLine1, adapter, adaptersCount), string.Format(Evsatro.Resources.Strings.ScanNetwork_ScanningDevicesLine2, device, devicesCount));
            });
        }

        /// <summary>
        /// Posted work is skipped once the form is disposing or disposed, so scan callbacks that
        /// arrive after closing do not touch dead controls.
        /// </summary>
        private void RunOnUiThread(Action doAction)
        {
            _syncContext.Post(delegate
            {
                if (!Disposing && !IsDisposed)
                {
                    doAction();
                }
            }, null);
        }

        /// <summary>
        /// Uses the host's message service when present, otherwise a message box owned by this
        /// form.
        /// </summary>
        private void ShowInformation(string message)
        {
            _3S.ElreVia.Core.IMessageService iMessageService = AP.MessageService;
            if (iMessageService != null)
            {
                iMessageService.Information(message);
            }
            else
            {
                MessageBox.Show(this, message, Strings.EasyConnection_Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
        }

        private void ShowError(string text)
        {
            _3S.ElreVia.Core.IMessageService iMessageService = AP.MessageService;
            if (iMessageService != null)
            {
                iMessageService.Error(text);
            }
            else
            {
                MessageBox.Show(this, text, Strings.EasyConnection_Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Both paths default to No, so dismissing the prompt does not apply anything.
        /// </summary>
        private bool ShowApplyPrompt()
        {
            _3S.ElreVia.Core.IMessageService iMessageService = AP.MessageService;
            string message = Strings.ScanNetwork_VeryCriticalWarning;
            if (iMessageService != null)
            {
                return iMessageService.Prompt(message, PromptChoice.YesNo, PromptResult.No) == PromptResult.Yes;
            }

            return MessageBox.Show(this, message, Strings.EasyConnection_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// A null SelectedValue (the "all" entry or no selection) lets every device through;
        /// otherwise only devices whose Id equals the chosen entry's Id are added.
        /// </summary>
        private void AddDeviceToList(NdpDevice ndpDevice)
        {
            string used_devId = filterByModelCombo.SelectedValue as string;
            if (used_devId == null || ndpDevice.Id == used_devId)
            {
                devicesListBox.Items.Add(ndpDevice);
            }
        }

        /// <summary>
        /// The components container owns the error provider and tooltips created in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the handlers: Load scans, refresh rescans, the list's
        /// selection drives both panels, the filter combo refilters, and the four new-settings
        /// controls share one Validating handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanNetwork));
            this.curDeviceConfigGroup = new System.Windows.Forms.GroupBox();
            this.curDeviceConfigLayout = new System.Windows.Forms.TableLayoutPanel();
            this.curDeviceMacAddressTextbox = new System.Windows.Forms.TextBox();
            this.curDeviceObtainIpLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.curDeviceObtainIpCheck = new System.Windows.Forms.CheckBox();
            this.curDeviceObtainIpLabel = new System.Windows.Forms.Label();
            this.curDeviceMacAddressLabel = new System.Windows.Forms.Label();
            this.curDeviceVersionTextbox = new System.Windows.Forms.TextBox();
            this.curDeviceVersionLabel = new System.Windows.Forms.Label();
            this.curDeviceGateway = new iptb.IPTextBox();
            this.curDeviceGatewayLabel = new System.Windows.Forms.Label();
            this.curDeviceSubMask = new iptb.IPTextBox();
            this.curDeviceModelLabel = new System.Windows.Forms.Label();
            this.curDeviceIpAddress = new iptb.IPTextBox();
            this.curDeviceIpAddressLabel = new System.Windows.Forms.Label();
            this.curDeviceSubMaskLabel = new System.Windows.Forms.Label();
            this.curDeviceModelTextbox = new System.Windows.Forms.TextBox();
            this.curDeviceButtonsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.identifyDeviceButton = new System.Windows.Forms.Button();
            this.btnApplyToNet1 = new System.Windows.Forms.Button();
            this.btnLogin = new System.Windows.Forms.Button();
            this.newDeviceConfigGroup = new System.Windows.Forms.GroupBox();
            this.newDeviceConfigLayout = new System.Windows.Forms.TableLayoutPanel();
            this.newDeviceButtonsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.applyButton = new System.Windows.Forms.Button();
            this.newDeviceAddressConfigLayout = new System.Windows.Forms.TableLayoutPanel();
            this.newDeviceGateway = new iptb.IPTextBox();
            this.newDeviceIpAddressLabel = new System.Windows.Forms.Label();
            this.newDeviceSubMask = new iptb.IPTextBox();
            this.newDeviceIpAddress = new iptb.IPTextBox();
            this.newDeviceSubMaskLabel = new System.Windows.Forms.Label();
            this.newDeviceGatewayLabel = new System.Windows.Forms.Label();
            this.newDeviceObtainIpCheck = new System.Windows.Forms.CheckBox();
            this.devicesListBox = new System.Windows.Forms.ListBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.settingsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.devicesLayout = new System.Windows.Forms.TableLayoutPanel();
            this.devicesLabel = new System.Windows.Forms.Label();
            this.devicesToolsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.filterByModelLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.filterByModelLabel = new System.Windows.Forms.Label();
            this.filterByModelCombo = new System.Windows.Forms.ComboBox();
            this.refreshButton = new System.Windows.Forms.Button();
            this.deviceSettingsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTipApplyToNet1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipLogin = new System.Windows.Forms.ToolTip(this.components);
            this.curDeviceConfigGroup.SuspendLayout();
            this.curDeviceConfigLayout.SuspendLayout();
            this.curDeviceObtainIpLayout.SuspendLayout();
            this.curDeviceButtonsLayout.SuspendLayout();
            this.newDeviceConfigGroup.SuspendLayout();
            this.newDeviceConfigLayout.SuspendLayout();
            this.newDeviceButtonsLayout.SuspendLayout();
            this.newDeviceAddressConfigLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.mainLayout.SuspendLayout();
            this.settingsLayout.SuspendLayout();
            this.devicesLayout.SuspendLayout();
            this.devicesToolsLayout.SuspendLayout();
            this.filterByModelLayout.SuspendLayout();
            this.deviceSettingsLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // curDeviceConfigGroup
            // 
            resources.ApplyResources(this.curDeviceConfigGroup, "curDeviceConfigGroup");
            this.curDeviceConfigGroup.Controls.Add(this.curDeviceConfigLayout);
            this.curDeviceConfigGroup.Name = "curDeviceConfigGroup";
            this.curDeviceConfigGroup.TabStop = false;
            // 
            // curDeviceConfigLayout
            // 
            resources.ApplyResources(this.curDeviceConfigLayout, "curDeviceConfigLayout");
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceMacAddressTextbox, 1, 7);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceObtainIpLayout, 0, 3);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceMacAddressLabel, 0, 7);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceVersionTextbox, 1, 1);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceVersionLabel, 0, 1);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceGateway, 1, 6);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceGatewayLabel, 0, 6);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceSubMask, 1, 5);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceModelLabel, 0, 0);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceIpAddress, 1, 4);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceIpAddressLabel, 0, 4);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceSubMaskLabel, 0, 5);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceModelTextbox, 1, 0);
            this.curDeviceConfigLayout.Controls.Add(this.curDeviceButtonsLayout, 0, 8);
            this.curDeviceConfigLayout.Name = "curDeviceConfigLayout";
            // 
            // curDeviceMacAddressTextbox
            // 
            resources.ApplyResources(this.curDeviceMacAddressTextbox, "curDeviceMacAddressTextbox");
            this.curDeviceMacAddressTextbox.Name = "curDeviceMacAddressTextbox";
            // 
            // curDeviceObtainIpLayout
            // 
            resources.ApplyResources(this.curDeviceObtainIpLayout, "curDeviceObtainIpLayout");
            this.curDeviceConfigLayout.SetColumnSpan(this.curDeviceObtainIpLayout, 2);
            this.curDeviceObtainIpLayout.Controls.Add(this.curDeviceObtainIpCheck);
            this.curDeviceObtainIpLayout.Controls.Add(this.curDeviceObtainIpLabel);
            this.curDeviceObtainIpLayout.Name = "curDeviceObtainIpLayout";
            // 
            // curDeviceObtainIpCheck
            // 
            resources.ApplyResources(this.curDeviceObtainIpCheck, "curDeviceObtainIpCheck");
            this.curDeviceObtainIpCheck.Name = "curDeviceObtainIpCheck";
            this.curDeviceObtainIpCheck.UseVisualStyleBackColor = true;
            // 
            // curDeviceObtainIpLabel
            // 
            resources.ApplyResources(this.curDeviceObtainIpLabel, "curDeviceObtainIpLabel");
            this.curDeviceObtainIpLabel.Name = "curDeviceObtainIpLabel";
            // 
            // curDeviceMacAddressLabel
            // 
            resources.ApplyResources(this.curDeviceMacAddressLabel, "curDeviceMacAddressLabel");
            this.curDeviceMacAddressLabel.Name = "curDeviceMacAddressLabel";
            // 
            // curDeviceVersionTextbox
            // 
            resources.ApplyResources(this.curDeviceVersionTextbox, "curDeviceVersionTextbox");
            this.curDeviceVersionTextbox.Name = "curDeviceVersionTextbox";
            // 
            // curDeviceVersionLabel
            // 
            resources.ApplyResources(this.curDeviceVersionLabel, "curDeviceVersionLabel");
            this.curDeviceVersionLabel.Name = "curDeviceVersionLabel";
            // 
            // curDeviceGateway
            // 
            resources.ApplyResources(this.curDeviceGateway, "curDeviceGateway");
            this.curDeviceGateway.IpByteArray = new byte[4];
            this.curDeviceGateway.Name = "curDeviceGateway";
            this.curDeviceGateway.ToolTipText = "";
            // 
            // curDeviceGatewayLabel
            // 
            resources.ApplyResources(this.curDeviceGatewayLabel, "curDeviceGatewayLabel");
            this.curDeviceGatewayLabel.Name = "curDeviceGatewayLabel";
            // 
            // curDeviceSubMask
            // 
            resources.ApplyResources(this.curDeviceSubMask, "curDeviceSubMask");
            this.curDeviceSubMask.IpByteArray = new byte[4];
            this.curDeviceSubMask.Name = "curDeviceSubMask";
            this.curDeviceSubMask.ToolTipText = "";
            // 
            // curDeviceModelLabel
            // 
            resources.ApplyResources(this.curDeviceModelLabel, "curDeviceModelLabel");
            this.curDeviceModelLabel.Name = "curDeviceModelLabel";
            // 
            // curDeviceIpAddress
            // 
            resources.ApplyResources(this.curDeviceIpAddress, "curDeviceIpAddress");
            this.curDeviceIpAddress.IpByteArray = new byte[4];
            this.curDeviceIpAddress.Name = "curDeviceIpAddress";
            this.curDeviceIpAddress.ToolTipText = "";
            // 
            // curDeviceIpAddressLabel
            // 
            resources.ApplyResources(this.curDeviceIpAddressLabel, "curDeviceIpAddressLabel");
            this.curDeviceIpAddressLabel.Name = "curDeviceIpAddressLabel";
            // 
            // curDeviceSubMaskLabel
            // 
            resources.ApplyResources(this.curDeviceSubMaskLabel, "curDeviceSubMaskLabel");
            this.curDeviceSubMaskLabel.Name = "curDeviceSubMaskLabel";
            // 
            // curDeviceModelTextbox
            // 
            resources.ApplyResources(this.curDeviceModelTextbox, "curDeviceModelTextbox");
            this.curDeviceModelTextbox.Name = "curDeviceModelTextbox";
            // 
            // curDeviceButtonsLayout
            // 
            resources.ApplyResources(this.curDeviceButtonsLayout, "curDeviceButtonsLayout");
            this.curDeviceConfigLayout.SetColumnSpan(this.curDeviceButtonsLayout, 2);
            this.curDeviceButtonsLayout.Controls.Add(this.identifyDeviceButton);
            this.curDeviceButtonsLayout.Controls.Add(this.btnApplyToNet1);
            this.curDeviceButtonsLayout.Controls.Add(this.btnLogin);
            this.curDeviceButtonsLayout.Name = "curDeviceButtonsLayout";
            // 
            // identifyDeviceButton
            // 
            resources.ApplyResources(this.identifyDeviceButton, "identifyDeviceButton");
            this.identifyDeviceButton.Name = "identifyDeviceButton";
            this.identifyDeviceButton.UseVisualStyleBackColor = true;
            this.identifyDeviceButton.Click += new System.EventHandler(this.OnIdentifyDeviceButtonClick);
            // 
            // btnApplyToNet1
            // 
            resources.ApplyResources(this.btnApplyToNet1, "btnApplyToNet1");
            this.btnApplyToNet1.Name = "btnApplyToNet1";
            this.toolTipApplyToNet1.SetToolTip(this.btnApplyToNet1, resources.GetString("btnApplyToNet1.ToolTip"));
            this.btnApplyToNet1.UseVisualStyleBackColor = true;
            this.btnApplyToNet1.Click += new System.EventHandler(this.OnApplyToNet1ButtonClick);
            // 
            // btnLogin
            // 
            resources.ApplyResources(this.btnLogin, "btnLogin");
            this.btnLogin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnLogin.Name = "btnLogin";
            this.toolTipLogin.SetToolTip(this.btnLogin, resources.GetString("btnLogin.ToolTip"));
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.OnLoginButtonClick);
            // 
            // newDeviceConfigGroup
            // 
            resources.ApplyResources(this.newDeviceConfigGroup, "newDeviceConfigGroup");
            this.newDeviceConfigGroup.Controls.Add(this.newDeviceConfigLayout);
            this.newDeviceConfigGroup.Name = "newDeviceConfigGroup";
            this.newDeviceConfigGroup.TabStop = false;
            // 
            // newDeviceConfigLayout
            // 
            resources.ApplyResources(this.newDeviceConfigLayout, "newDeviceConfigLayout");
            this.newDeviceConfigLayout.Controls.Add(this.newDeviceButtonsLayout, 0, 2);
            this.newDeviceConfigLayout.Controls.Add(this.newDeviceAddressConfigLayout, 0, 1);
            this.newDeviceConfigLayout.Controls.Add(this.newDeviceObtainIpCheck, 0, 0);
            this.newDeviceConfigLayout.Name = "newDeviceConfigLayout";
            // 
            // newDeviceButtonsLayout
            // 
            resources.ApplyResources(this.newDeviceButtonsLayout, "newDeviceButtonsLayout");
            this.newDeviceButtonsLayout.Controls.Add(this.applyButton);
            this.newDeviceButtonsLayout.Name = "newDeviceButtonsLayout";
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.OnApplyButtonClick);
            // 
            // newDeviceAddressConfigLayout
            // 
            resources.ApplyResources(this.newDeviceAddressConfigLayout, "newDeviceAddressConfigLayout");
            this.newDeviceAddressConfigLayout.Controls.Add(this.newDeviceGateway, 1, 2);
            this.newDeviceAddressConfigLayout.Controls.Add(this.newDeviceIpAddressLabel, 0, 0);
            this.newDeviceAddressConfigLayout.Controls.Add(this.newDeviceSubMask, 1, 1);
            this.newDeviceAddressConfigLayout.Controls.Add(this.newDeviceIpAddress, 1, 0);
            this.newDeviceAddressConfigLayout.Controls.Add(this.newDeviceSubMaskLabel, 0, 1);
            this.newDeviceAddressConfigLayout.Controls.Add(this.newDeviceGatewayLabel, 0, 2);
            this.newDeviceAddressConfigLayout.Name = "newDeviceAddressConfigLayout";
            // 
            // newDeviceGateway
            // 
            resources.ApplyResources(this.newDeviceGateway, "newDeviceGateway");
            this.newDeviceGateway.IpByteArray = new byte[4];
            this.newDeviceGateway.Name = "newDeviceGateway";
            this.newDeviceGateway.ToolTipText = "";
            this.newDeviceGateway.Validating += new System.ComponentModel.CancelEventHandler(this.OnIpAddressValidating);
            // 
            // newDeviceIpAddressLabel
            // 
            resources.ApplyResources(this.newDeviceIpAddressLabel, "newDeviceIpAddressLabel");
            this.newDeviceIpAddressLabel.Name = "newDeviceIpAddressLabel";
            // 
            // newDeviceSubMask
            // 
            resources.ApplyResources(this.newDeviceSubMask, "newDeviceSubMask");
            this.newDeviceSubMask.IpByteArray = new byte[4];
            this.newDeviceSubMask.Name = "newDeviceSubMask";
            this.newDeviceSubMask.ToolTipText = "";
            this.newDeviceSubMask.Validating += new System.ComponentModel.CancelEventHandler(this.OnIpAddressValidating);
            // 
            // newDeviceIpAddress
            // 
            resources.ApplyResources(this.newDeviceIpAddress, "newDeviceIpAddress");
            this.newDeviceIpAddress.IpByteArray = new byte[4];
            this.newDeviceIpAddress.Name = "newDeviceIpAddress";
            this.newDeviceIpAddress.ToolTipText = "";
            this.newDeviceIpAddress.Validating += new System.ComponentModel.CancelEventHandler(this.OnIpAddressValidating);
            // 
            // newDeviceSubMaskLabel
            // 
            resources.ApplyResources(this.newDeviceSubMaskLabel, "newDeviceSubMaskLabel");
            this.newDeviceSubMaskLabel.Name = "newDeviceSubMaskLabel";
            // 
            // newDeviceGatewayLabel
            // 
            resources.ApplyResources(this.newDeviceGatewayLabel, "newDeviceGatewayLabel");
            this.newDeviceGatewayLabel.Name = "newDeviceGatewayLabel";
            // 
            // newDeviceObtainIpCheck
            // 
            resources.ApplyResources(this.newDeviceObtainIpCheck, "newDeviceObtainIpCheck");
            this.newDeviceObtainIpCheck.Name = "newDeviceObtainIpCheck";
            this.newDeviceObtainIpCheck.UseVisualStyleBackColor = true;
            this.newDeviceObtainIpCheck.CheckedChanged += new System.EventHandler(this.OnNewDeviceObtainIpChanged);
            this.newDeviceObtainIpCheck.Validating += new System.ComponentModel.CancelEventHandler(this.OnIpAddressValidating);
            // 
            // devicesListBox
            // 
            resources.ApplyResources(this.devicesListBox, "devicesListBox");
            this.devicesListBox.FormattingEnabled = true;
            this.devicesListBox.Name = "devicesListBox";
            this.devicesListBox.SelectedIndexChanged += new System.EventHandler(this.OnDevicesListSelectIndexChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.settingsLayout, 0, 0);
            this.mainLayout.Name = "mainLayout";
            // 
            // settingsLayout
            // 
            resources.ApplyResources(this.settingsLayout, "settingsLayout");
            this.settingsLayout.Controls.Add(this.devicesLayout, 0, 0);
            this.settingsLayout.Controls.Add(this.deviceSettingsLayout, 2, 0);
            this.settingsLayout.Name = "settingsLayout";
            // 
            // devicesLayout
            // 
            resources.ApplyResources(this.devicesLayout, "devicesLayout");
            this.devicesLayout.Controls.Add(this.devicesLabel, 0, 0);
            this.devicesLayout.Controls.Add(this.devicesToolsLayout, 0, 2);
            this.devicesLayout.Controls.Add(this.devicesListBox, 0, 1);
            this.devicesLayout.Name = "devicesLayout";
            // 
            // devicesLabel
            // 
            resources.ApplyResources(this.devicesLabel, "devicesLabel");
            this.devicesLabel.BackColor = System.Drawing.SystemColors.Control;
            this.devicesLabel.Name = "devicesLabel";
            // 
            // devicesToolsLayout
            // 
            resources.ApplyResources(this.devicesToolsLayout, "devicesToolsLayout");
            this.devicesToolsLayout.Controls.Add(this.filterByModelLayout, 1, 0);
            this.devicesToolsLayout.Controls.Add(this.refreshButton, 0, 0);
            this.devicesToolsLayout.Name = "devicesToolsLayout";
            // 
            // filterByModelLayout
            // 
            resources.ApplyResources(this.filterByModelLayout, "filterByModelLayout");
            this.filterByModelLayout.Controls.Add(this.filterByModelLabel);
            this.filterByModelLayout.Controls.Add(this.filterByModelCombo);
            this.filterByModelLayout.Name = "filterByModelLayout";
            // 
            // filterByModelLabel
            // 
            resources.ApplyResources(this.filterByModelLabel, "filterByModelLabel");
            this.filterByModelLabel.Name = "filterByModelLabel";
            // 
            // filterByModelCombo
            // 
            resources.ApplyResources(this.filterByModelCombo, "filterByModelCombo");
            this.filterByModelCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.filterByModelCombo.FormattingEnabled = true;
            this.filterByModelCombo.Name = "filterByModelCombo";
            this.filterByModelCombo.SelectedIndexChanged += new System.EventHandler(this.OnFilterByModelComboSelectedIndexChanged);
            // 
            // refreshButton
            // 
            resources.ApplyResources(this.refreshButton, "refreshButton");
            this.refreshButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.refreshButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.refreshButton.Image = Evsatro.Resources.Icons.Refresh_Black_24x24;
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.OnRefreshButtonClick);
            // 
            // deviceSettingsLayout
            // 
            resources.ApplyResources(this.deviceSettingsLayout, "deviceSettingsLayout");
            this.deviceSettingsLayout.Controls.Add(this.curDeviceConfigGroup);
            this.deviceSettingsLayout.Controls.Add(this.newDeviceConfigGroup);
            this.deviceSettingsLayout.Name = "deviceSettingsLayout";
            // 
            // toolTipApplyToNet1
            // 
            this.toolTipApplyToNet1.ShowAlways = true;
            this.toolTipApplyToNet1.AutoPopDelay = 7000;
            // 
            // toolTipLogin
            // 
            this.toolTipLogin.ShowAlways = true;
            this.toolTipLogin.AutoPopDelay = 7000;
            // 
            // ScanNetwork
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanNetwork";
            this.Load += new System.EventHandler(this.OnScanNetworkLoad);
            this.curDeviceConfigGroup.ResumeLayout(false);
            this.curDeviceConfigGroup.PerformLayout();
            this.curDeviceConfigLayout.ResumeLayout(false);
            this.curDeviceConfigLayout.PerformLayout();
            this.curDeviceObtainIpLayout.ResumeLayout(false);
            this.curDeviceObtainIpLayout.PerformLayout();
            this.curDeviceButtonsLayout.ResumeLayout(false);
            this.curDeviceButtonsLayout.PerformLayout();
            this.newDeviceConfigGroup.ResumeLayout(false);
            this.newDeviceConfigGroup.PerformLayout();
            this.newDeviceConfigLayout.ResumeLayout(false);
            this.newDeviceConfigLayout.PerformLayout();
            this.newDeviceButtonsLayout.ResumeLayout(false);
            this.newDeviceButtonsLayout.PerformLayout();
            this.newDeviceAddressConfigLayout.ResumeLayout(false);
            this.newDeviceAddressConfigLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.settingsLayout.ResumeLayout(false);
            this.settingsLayout.PerformLayout();
            this.devicesLayout.ResumeLayout(false);
            this.devicesLayout.PerformLayout();
            this.devicesToolsLayout.ResumeLayout(false);
            this.devicesToolsLayout.PerformLayout();
            this.filterByModelLayout.ResumeLayout(false);
            this.filterByModelLayout.PerformLayout();
            this.deviceSettingsLayout.ResumeLayout(false);
            this.deviceSettingsLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// A discovered device turned into display and addressing data; the list box shows it
        /// through ToString, and the IP properties are writable so a successful apply can update
        /// the cache.
        /// </summary>
        private class NdpDevice
        {
            /// <summary>
            /// MAC bytes used to address the device in native calls; copied from the struct at
            /// construction.
            /// </summary>
            private readonly byte[] _macAddress;

            public string Name { get; private set; }

            public string Id { get; private set; }

            public string Model { get; private set; }

            public Version Version { get; private set; }

            public string MacAddressText { get; private set; }

            public byte[] MacAddressBytes
            {
                get
                {
                    // Returns a fresh array each time, so callers cannot change the stored MAC.
                    return _macAddress.ToArray();
                }
            }

            public CheckState DhcpState { get; set; }

            public string IpAddress { get; set; }

            public string SubnetMask { get; set; }

            public string Gateway { get; set; }

            public string InterfaceName { get; private set; }

            public NdpDevice(NdpDeviceMarshal ndpDeviceMarshal, string interfaceName)
            {
                Name = ndpDeviceMarshal.id.name;
                // Vendor and product ids as four-digit uppercase hex separated by a space, e.g.
                // 0x1A and 0x2B give "001A 002B". This is the Id compared with the valid-id list,
                // the filter and the project device.
                Id = string.Format(CultureInfo.InvariantCulture, "{0:X04} {1:X04}", ndpDeviceMarshal.id.vendorId, ndpDeviceMarshal.id.productId);
                // Empty when no device description matches the Id, and such devices get no entry
                // in the model filter.
                Model = DeviceHelper.GetNewestDeviceDescription(Id, null)?.DeviceInfo.Name ?? string.Empty;
                Version = ConvertHexToVersion(ndpDeviceMarshal.id.version);
                byte config_type = ndpDeviceMarshal.ip.config_type;
                // Values 0 and 1 map to CheckState Unchecked and Checked; any other value, e.g. 5,
                // becomes 2, which is CheckState.Indeterminate.
                config_type = config_type >= 0 && config_type <= 1 ? config_type : (byte)2;
                DhcpState = (CheckState)config_type;
                IpAddress = GetIpAddress(ndpDeviceMarshal.ip.ip);
                SubnetMask = GetIpAddress(ndpDeviceMarshal.ip.netmask);
                Gateway = GetIpAddress(ndpDeviceMarshal.ip.gateway);
                _macAddress = ndpDeviceMarshal.id.mac_address.ToArray();
                // Hyphens from BitConverter become colons, e.g. "00:1A:2B:3C:4D:5E".
                MacAddressText = BitConverter.ToString(_macAddress).Replace("-", ":");
                InterfaceName = interfaceName;
            }

            /// <summary>
            /// Reverse of the form's GetIpAddress: 0xC0A80001 gives little-endian bytes
            /// 01,00,A8,C0, reversed to 192.168.0.1.
            /// </summary>
            public static string GetIpAddress(int address)
            {
                return new IPAddress(BitConverter.GetBytes(address).Reverse().ToArray()).ToString();
            }

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// Splits the int into bytes, highest first, on a little-endian machine: 0x01020304
            /// gives version 1.2.3.4.
            /// </summary>
            private Version ConvertHexToVersion(int value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                return new Version(bytes[3], bytes[2], bytes[1], bytes[0]);
            }
        }

        /// <summary>
        /// Sequential layout so the fields line up with the native library's record; field order
        /// and the fixed sizes below must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct NdpIdMarshal
        {
            public int vendorId;

            public int typeId;

            public int productId;

            public int version;

            /// <summary>
            /// Fixed 256-character inline buffer for the device name.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string name;

            /// <summary>
            /// Fixed six-byte inline MAC address.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] mac_address;
        }

        /// <summary>
        /// Used both for settings read during discovery and for settings sent by ndp_set_ip;
        /// config_type 1 means DHCP and 0 means static in the apply path.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct NdpIpMarshal
        {
            public byte config_type;

            public int ip;

            public int netmask;

            public int gateway;
        }

        /// <summary>
        /// The layout filled by ndp_discovery_device: identity followed by IP settings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct NdpDeviceMarshal
        {
            public NdpIdMarshal id;

            public NdpIpMarshal ip;
        }

        /// <summary>
        /// Bound to the filter combo, with Model as the display member and Id as the value member;
        /// a null Id stands for the "all" entry.
        /// </summary>
        private class DeviceFilterModel
        {
            public string Model { get; set; }

            public string Id { get; set; }
        }
    }
}
