/*
 * Lists devices found on the local network by running an external command-line tool and shows the
 * selected device's reported address settings. The user can write new IP settings to the device,
 * copy its settings into the active project's NET 1 configuration, or do that copy and then log
 * in. ScanDevices runs the tool's scan on a thread-pool thread, parses each output line into an
 * NdpDevice, and posts every UI change back through the captured synchronization context; accepted
 * devices go into _devicesCache and the list box. When a scan finishes, the model filter combo is
 * rebuilt from _devicesCache, and changing the filter refills the list box from that cache.
 * Selecting a device fills the current-settings panel, seeds the new-settings fields the first
 * time, and revalidates them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using CdsObjectsHelper.Devices;

using CodeBase;
using CodeBase.Enuns;

using CodeObject;

using NextoSet;

using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.ScanNetwork
{
    public class ScanNetwork : System.Windows.Forms.Form, _3S.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// One scanned device as reported by one tab-separated line of the scan output. Name, Id,
        /// Model, Version, MAC and interface are fixed at construction. DHCP state, IP, mask and
        /// gateway stay settable so a successful apply can update the cached entry.
        /// </summary>
        [DebuggerDisplay("{Name}")]
        private class NdpDevice
        {
            public NdpDevice(string interfaceName, string deviceId, string deviceName, string deviceVersion,
                             string dhcpState, string macAddress, string ipAddress, string subnetMask, string gateway)
            {
                // Turns the tool's DHCP field into a tri-state value for the read-only checkbox:
                // "0" gives Unchecked, "1" gives Checked, and any other text, including an empty
                // field, gives Indeterminate.
                System.Windows.Forms.CheckState GetDhcpState(string value)
                {
                    switch (value)
                    {
                        case DhcpDisable:
                            return System.Windows.Forms.CheckState.Unchecked;
                        case DhcpEnable:
                            return System.Windows.Forms.CheckState.Checked;
                        default:
                            return System.Windows.Forms.CheckState.Indeterminate;
                    }
                }

                Name = deviceName;
                Id = deviceId;
                // The model is looked up from the newest device description for this Id; an
                // unknown Id leaves Model empty, which also keeps the device out of the model
                // filter list.
                Model = DeviceHelper.GetNewestDeviceDescription(Id)?.DeviceInfo.Name ?? string.Empty;
                // A version string that does not parse, for example an empty field, becomes an
                // all-zero Version, which displays as "0.0".
                Version = Version.TryParse(deviceVersion, out var version) ? version : new Version();
                DhcpState = GetDhcpState(dhcpState);
                IpAddress = ipAddress;
                SubnetMask = subnetMask;
                Gateway = gateway;
                MacAddress = macAddress;
                InterfaceName = interfaceName;
            }

            public string Name { get; private set; }
            public string Id { get; private set; }
            public string Model { get; private set; }
            public Version Version { get; private set; }
            public string MacAddress { get; private set; }
            public System.Windows.Forms.CheckState DhcpState { get; set; }
            public string IpAddress { get; set; }
            public string SubnetMask { get; set; }
            public string Gateway { get; set; }
            public string InterfaceName { get; private set; }

            /// <summary>
            /// The list box displays items through ToString, so each entry shows the reported
            /// device name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// The same DHCP codes are used to read the scan output and to build the setipconfig
        /// arguments.
        /// </summary>
        private const string DhcpEnable = "1";

        private const string DhcpDisable = "0";

        /// <summary>
        /// Base name passed when creating the login gateway. All gateways with this base name are
        /// removed again if creating or connecting fails.
        /// </summary>
        private const string GatewayBaseName = "EasyConnectionGateway";

        /// <summary>
        /// Captured in the constructor so work on the scan thread can post control updates back to
        /// the thread that built the form.
        /// </summary>
        private readonly System.Threading.SynchronizationContext _syncContext;
        /// <summary>
        /// When true, every scanned device is listed; otherwise a device is listed only if its
        /// type/id key is in lazyValidDeviceIds.
        /// </summary>
        private readonly bool _showAllDevices;

        /// <summary>
        /// True while a scan is running. It stops the instance UpdateDevicesLabel from replacing
        /// the scan progress text with the device count.
        /// </summary>
        private bool _isFillingDevicesList;
        /// <summary>
        /// Starts true. It is cleared the first time a device is selected, after that device's
        /// addresses have been copied into the new-settings fields.
        /// </summary>
        private bool _isFirstDeviceSelected;
        /// <summary>
        /// Set while the filter combo's data source is being rebuilt, so the selection-changed
        /// handler does not refill the list for each intermediate change.
        /// </summary>
        private bool _isUpdatingFilterByModel;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox curDeviceConfigGroup;
        private System.Windows.Forms.Label curDeviceModelLabel;
        private System.Windows.Forms.TextBox curDeviceModelTextbox;
        private System.Windows.Forms.Button identifyDeviceButton;
        private System.Windows.Forms.Label curDeviceIpAddressLabel;
        private System.Windows.Forms.GroupBox newDeviceConfigGroup;
        private System.Windows.Forms.CheckBox newDeviceObtainIpCheck;
        private System.Windows.Forms.Label newDeviceGatewayLabel;
        private System.Windows.Forms.Label newDeviceSubMaskLabel;
        private System.Windows.Forms.Label newDeviceIpAddressLabel;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.ListBox devicesListBox;
        private iptb.IPTextBox newDeviceGateway;
        private iptb.IPTextBox newDeviceSubMask;
        private iptb.IPTextBox newDeviceIpAddress;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private iptb.IPTextBox curDeviceSubMask;
        private iptb.IPTextBox curDeviceIpAddress;
        private System.Windows.Forms.Label curDeviceSubMaskLabel;
        private System.Windows.Forms.TableLayoutPanel newDeviceConfigLayout;
        private System.Windows.Forms.TableLayoutPanel newDeviceAddressConfigLayout;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.FlowLayoutPanel newDeviceButtonsLayout;
        private System.Windows.Forms.TableLayoutPanel settingsLayout;
        private System.Windows.Forms.TableLayoutPanel curDeviceConfigLayout;
        private System.Windows.Forms.FlowLayoutPanel curDeviceButtonsLayout;
        private System.Windows.Forms.FlowLayoutPanel deviceSettingsLayout;
        private System.Windows.Forms.Label devicesLabel;
        private System.Windows.Forms.TableLayoutPanel devicesToolsLayout;
        private System.Windows.Forms.FlowLayoutPanel filterByModelLayout;
        private System.Windows.Forms.Label filterByModelLabel;
        private System.Windows.Forms.ComboBox filterByModelCombo;
        private iptb.IPTextBox curDeviceGateway;
        private System.Windows.Forms.Label curDeviceGatewayLabel;
        private System.Windows.Forms.CheckBox curDeviceObtainIpCheck;
        private System.Windows.Forms.TextBox curDeviceVersionTextbox;
        private System.Windows.Forms.Label curDeviceVersionLabel;
        private System.Windows.Forms.TableLayoutPanel devicesLayout;
        private System.Windows.Forms.TextBox curDeviceMacAddressTextbox;
        private System.Windows.Forms.Label curDeviceMacAddressLabel;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.FlowLayoutPanel curDeviceObtainIpLayout;
        private System.Windows.Forms.Label curDeviceObtainIpLabel;
        private System.Windows.Forms.Button btnApplyToNet1;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.ToolTip toolTipApplyToNet1;
        private System.Windows.Forms.ToolTip toolTipLogin;

        /// <summary>
        /// Built on first use, from the scan thread's posted AddDevice on the UI thread. It holds
        /// one "Type_Id" key per repository device that the devicer classifies as a controller. The
        /// key format must match the one AddDevice builds from the first two scan fields; for
        /// example, type 4096 with id X gives "4096_X".
        /// </summary>
        private readonly Lazy<HashSet<string>> lazyValidDeviceIds = new Lazy<HashSet<string>>(
            () =>
                {
                    var devicer = AP.Deps.Devicer;
                    return AP.Deps.DeviceRepository.GetAllDevices().Cast<_3S.ElreVia.DeviceObject.IDeviceDescription>()
                        .Select(devdesc => new { devdesc, ident = devdesc.DeviceIdentification })
                        .Where(a => devicer.IsPlcDevice(a.ident))
                        .Select(a => $"{a.ident.Type}_{a.ident.Id}")
                        .ToHashSet();
                });

        /// <summary>
        /// The list is empty here, so UpdateDeviceConfigurations resets and disables both settings
        /// groups, and the filter combo gets only its "All" entry. The first scan starts from the
        /// Load event.
        /// </summary>
        public ScanNetwork()
        {
            InitializeComponent();
            Name = "ScanNetwork";
            Icon = AP.CommandManager?.GetCommand(CodeBase.Guids.CommandGuids.ScanNetworkCommandGuid).SmallIcon;
            _syncContext = System.Threading.SynchronizationContext.Current;
            _isFirstDeviceSelected = true;
            UpdateDeviceConfigurations();
            UpdateFilterByModelCombo();
        }

        /// <summary>
        /// No keyword is supplied; the help topic is located only through GetOnlineHelpUrl.
        /// </summary>
        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            return "Veltebex.EasyConnection.chm::/Easy_Connection.htm";
        }

        /// <summary>
        /// NET 1 and Login need a primary project whose active application has a target device and
        /// is not redundant; otherwise both buttons are disabled. The click handlers call this
        /// first so they test the project's current state, not a stale enable flag.
        /// </summary>
        private void RefreshButtonsEnableState()
        {
            var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
            if (primaryProject == null)
            {
                btnApplyToNet1.Enabled = false;
                btnLogin.Enabled = false;
                return;
            }

            var application = CodeObject.Finder.GetActiveApplication(primaryProject);
            var applicationTargetFound = AP.NextoSystem.GetTargetDeviceFrom(application) != null;
            var applicationIsRedundant = Evsatro.Devices.Configurations.Helpers.RedundancyHelper.IsRedundantFrom(application);
            var enabled = applicationTargetFound && !applicationIsRedundant;
            btnApplyToNet1.Enabled = enabled;
            btnLogin.Enabled = enabled;
        }

        /// <summary>
        /// Zeroes the new-settings fields only until the first device has been selected. Later list
        /// clears, for example on refresh, keep what the user typed.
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

        private void OnScanNetworkLoad(object sender, System.EventArgs e)
        {
            ScanDevices();
        }

        private void OnRefreshButtonClick(object sender, System.EventArgs e)
        {
            ScanDevices();
        }

        /// <summary>
        /// Sends the tool's identify command to the selected device, addressed by interface name
        /// and MAC address. Any non-zero exit code or exception shows the same error.
        /// </summary>
        private void OnIdentifyDeviceButtonClick(object sender, System.EventArgs e)
        {
            try
            {
                if (devicesListBox.SelectedIndex < 0)
                {
                    return;
                }

                var device = GetSelectedNdpDevice();
                var interfaceName = device.InterfaceName;
                var macAddress = device.MacAddress;
                if (ExecuteCommand("identify", interfaceName, macAddress) != 0)
                {
                    ShowError(Evsatro.Resources.Strings.EasyConnection_ErrorIdentityDevice);
                }
            }
            catch
            {
                ShowError(Evsatro.Resources.Strings.EasyConnection_ErrorIdentityDevice);
            }
        }

        /// <summary>
        /// Runs in this order: a device must be selected, none of the four new-settings controls
        /// may hold an error-provider message, and the user must confirm a warning whose default
        /// button is No. Only then is the tool run.
        /// </summary>
        private void OnApplyButtonClick(object sender, System.EventArgs e)
        {
            if (devicesListBox.SelectedIndex < 0)
            {
                ShowError(Evsatro.Resources.Strings.ScanNetwork_NoDeviceWasSelected);
                return;
            }

            var controls = new System.Windows.Forms.Control[] {newDeviceIpAddress, newDeviceSubMask, newDeviceGateway, newDeviceObtainIpCheck};
            // Aggregate ORs one flag per control; an empty or null error string counts as no
            // error.
            var errorPresent = controls.Select(c => !string.IsNullOrEmpty(errorProvider.GetError(c)))
                                       .Aggregate(false, (acum, error) => acum || error);
            if (errorPresent)
            {
                ShowError(Evsatro.Resources.Strings.ScanNetwork_ThereAreErrors);
                return;
            }

            if (!ShowApplyPrompt())
            {
                return;
            }

            try
            {
                // With DHCP checked, the tool receives "1" and all-zero addresses. With DHCP
                // unchecked, it receives "0" and the three typed addresses.
                var dhcpState = DhcpEnable;
                var ipAddress = "0.0.0.0";
                var subnetMask = "0.0.0.0";
                var gateway = "0.0.0.0";
                if (!newDeviceObtainIpCheck.Checked)
                {
                    dhcpState = DhcpDisable;
                    ipAddress = newDeviceIpAddress.Text;
                    subnetMask = newDeviceSubMask.Text;
                    gateway = newDeviceGateway.Text;
                }

                var device = GetSelectedNdpDevice();
                // ExecuteCommand blocks this UI thread until the tool exits. The exit code then
                // picks the message below.
                var result = ExecuteCommand("setipconfig", device.InterfaceName, device.MacAddress,
                                            ipAddress, subnetMask, gateway, dhcpState);
                switch (result)
                {
                    case 0: // Success
                        ShowInformation(Evsatro.Resources.Strings.EasyConnection_Sucess);
                        // On success the cached device takes the form's values, so the
                        // current-settings panel shows them without a rescan. With DHCP checked,
                        // these fields already hold zeros from OnNewDeviceObtainIpChanged.
                        device.DhcpState = newDeviceObtainIpCheck.CheckState;
                        device.IpAddress = newDeviceIpAddress.Text;
                        device.SubnetMask = newDeviceSubMask.Text;
                        device.Gateway = newDeviceGateway.Text;
                        UpdateDeviceConfigurations();
                        break;
                    // Exit codes 1 to 3 share a generic error. 4, 5 to 6 and 7 get specific
                    // messages, and any other code falls to the default.
                    case 1:
                    case 2:
                    case 3:
                        ShowError(Evsatro.Resources.Strings.EasyConnection_Error);
                        break;
                    case 4:
                        ShowError(Evsatro.Resources.Strings.EasyConnection_ErrorCPURun);
                        break;
                    case 5:
                    case 6:
                        ShowError(Evsatro.Resources.Strings.EasyConnection_ErrorConfigIpDynamic);
                        break;
                    case 7:
                        ShowError(Evsatro.Resources.Strings.EasyConnection_ErrorSuportEasyConnection);
                        break;
                    default:
                        ShowError(Evsatro.Resources.Strings.EasyConnection_ErrorConfigDevice);
                        break;
                }
            }
            catch
            {
                ShowError(Evsatro.Resources.Strings.EasyConnection_ErrorConfigDevice);
            }
        }

        private void OnApplyToNet1ButtonClick(object sender, System.EventArgs e)
        {
            // isDone is captured by the lambda, so the success message in finally sees the value
            // assigned after the apply. It stays false when validation throws or the user declines
            // the prompt.
            var isDone = false;
            Action action = () =>
                {
                    if (isDone)
                    {
                        AP.Deps.Engine.MessageService.Information(Evsatro.Resources.Strings.ScanNetwork_ApplyNetSucess);
                    }
                };
            RefreshButtonsEnableState();

            try
            {
                // Failed preconditions are thrown as exceptions carrying resource text, so the
                // catch below shows them with ShowError.
                if (devicesListBox.SelectedIndex < 0)
                {
                    throw new Exception(Evsatro.Resources.Strings.ScanNetwork_NoDeviceWasSelected);
                }

                if (!btnApplyToNet1.Enabled)
                {
                    throw new Exception(Evsatro.Resources.Strings.ScanNetwork_NoNet1Available);
                }

                isDone = ApplySelectedDeviceToNet1(GetSelectedNdpDevice());
            }
            catch (Exception exception)
            {
                ShowError(exception.Message);
            }
            finally
            {
                action();
            }
        }

        /// <summary>
        /// Asks the user to confirm when the scanned device's Id differs from the project's target,
        /// and returns false if they decline. Arguments go to the command in this order: NET number
        /// (1), IP, mask, gateway.
        /// </summary>
        private bool ApplySelectedDeviceToNet1(NdpDevice deviceSelected)
        {
            // Callers reach this only after RefreshButtonsEnableState has confirmed a primary
            // project and target device, so these lookups are not null-checked here.
            var application = CodeObject.Finder.GetActiveApplication(AP.Deps.Engine.Projects.PrimaryProject);
            var targetId = AP.NextoSystem.GetTargetDeviceFrom(application).To<_3S.ElreVia.DeviceObject.IDeviceObject>().DeviceIdentification.Id;

            if (deviceSelected.Id != targetId)
            {
                var result = AP.Deps.Engine.MessageService.Prompt(
                    Evsatro.Resources.Strings.ScanNetwork_ApplingDiferentCpInfo,
                    _3S.ElreVia.Core.PromptChoice.YesNo,
                    _3S.ElreVia.Core.PromptResult.Yes);
                if (result == _3S.ElreVia.Core.PromptResult.No)
                {
                    return false;
                }
            }

            var netNumber = "1";
            var ipAddress = deviceSelected.IpAddress;
            var submask = deviceSelected.SubnetMask;
            var gateway = deviceSelected.Gateway;
            // The values come from the cached device, which holds either what the scan reported or
            // what the last successful apply wrote.
            var commands = new[] {netNumber, ipAddress, submask, gateway};
            AP.Deps.Engine.CommandManager.GetCommand(new Guid("{95507369-B7BD-44DF-88C9-B38DD0AD6AC7}"))
              .ExecuteBatch(commands);

            return true;
        }

        /// <summary>
        /// Builds validation options for the selected device by looking up the first single CPU
        /// that matches its Id and version. With no selection it returns
        /// default(EthernetValidationOptions), which has no flags set.
        /// </summary>
        private EthernetValidationOptions GetOptionsFromSelectedDevice()
        {
            EthernetValidationOptions CreateOptions(_3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification) =>
                EthernetValidationOptionsFactory.CreateOptionsForNonRedudantCpuAndNet1(deviceIdentification);

            var device = GetSelectedNdpDevice();
            if (device == null)
            {
                return default;
            }

            var deviceid = device.Id;
            var deviceVersion = device.Version.ToString();
            var searchedDeviceIdentification = AP.DeviceRepository.CreateDeviceIdentification(4096, deviceid, deviceVersion);
            return CreateOptions(AP.NextoSystem.Service.GetFirstSingleCpu(searchedDeviceIdentification));
        }

        /// <summary>
        /// Login is performed in steps: re-check button state and selection, copy the device into
        /// NET 1 (a declined prompt returns silently), set up a gateway to the device's IP, then
        /// run the login command for the active application.
        /// </summary>
        private void OnLoginButtonClick(object sender, System.EventArgs e)
        {
            try
            {
                RefreshButtonsEnableState();
                if (devicesListBox.SelectedIndex < 0)
                {
                    throw new Exception(Evsatro.Resources.Strings.ScanNetwork_NoDeviceWasSelected);
                }

                if (!btnLogin.Enabled)
                {
                    throw new Exception(Evsatro.Resources.Strings.ScanNetwork_NoNet1Available);
                }

                var selectedDevice = GetSelectedNdpDevice();

                if (!ApplySelectedDeviceToNet1(selectedDevice))
                {
                    return;
                }

                // Gateway setup is tied to the project's controller device object, identified by
                // its object GUID.
                var device = AP.Deps.Engine.Projects.PrimaryProject.Handle.GetNextoPlcDevice();
                const string baseName = GatewayBaseName;
                try
                {
                    Gateway.GatewayConfiguration.ConfigureGateway(device.MetaObject.ObjectGuid, baseName);
                    Gateway.GatewayConfiguration.GetGateway(selectedDevice.IpAddress).Connect();
                }
                catch
                {
                    Gateway.GatewayConfiguration.RemoveAllGatewayWithBaseName(baseName);
                    throw new Exception(Evsatro.Resources.Strings.ScanNetwork_UnableToConfigureorCreateGateway);
                }

                ((_3S.ElreVia.Core.ICommandManager2)AP.Deps.Engine.CommandManager).ExecuteStandardCommand(
                    CodeBase.Guids.CommandGuids.LoginActiveApplicationCommandGuid, false);
            }
            catch (Exception exception)
            {
                ShowError(exception.Message);
            }
        }

        /// <summary>
        /// A new selection refreshes both panels, rechecks the NET 1 and Login preconditions, and
        /// revalidates the new-settings fields against the new device's options.
        /// </summary>
        private void OnDevicesListSelectIndexChanged(object sender, System.EventArgs e)
        {
            UpdateDeviceConfigurations();
            RefreshButtonsEnableState();
            ValidateIpAddress();
        }

        /// <summary>
        /// e.Cancel is never set, so focus can always leave a field; errors show only through the
        /// error provider, and OnApplyButtonClick checks them.
        /// </summary>
        private void OnIpAddressValidating(object sender, CancelEventArgs e)
        {
            ValidateIpAddress();
        }

        /// <summary>
        /// Validates the new-settings fields with the shared Ethernet rules. It uses the label
        /// texts as field names for the messages and writes each field's short message into the
        /// error provider.
        /// </summary>
        private void ValidateIpAddress()
        {
            var options = GetOptionsFromSelectedDevice();
            // The "obtain automatically" choice is treated as available only when the selected
            // device's options carry IpTypeNotDhcp.
            var obtainAddressAutomaticallyAvailable = options.HasFlag(EthernetValidationOptions.IpTypeNotDhcp);
            var ethernetData = new EthernetData(
                IpMethodEnum.Manual,
                false,
                obtainAddressAutomaticallyAvailable);

            ethernetData.AddField(EthernetFieldsEnum.IPAddress, newDeviceIpAddressLabel.Text, newDeviceIpAddress.Text);
            ethernetData.AddField(EthernetFieldsEnum.SubnetMask, newDeviceSubMaskLabel.Text, newDeviceSubMask.Text);
            ethernetData.AddField(EthernetFieldsEnum.Gateway, newDeviceGatewayLabel.Text, newDeviceGateway.Text);
            ethernetData.AddField(
                EthernetFieldsEnum.DhcpIpMethod,
                newDeviceObtainIpCheck.Text,
                newDeviceObtainIpCheck.Checked.ToString(CultureInfo.InvariantCulture));

            EthernetHelper.ValidateEthernetData(ethernetData, RedundancyInfoEnum.Undefined, false);

            // With DHCP checked, the address fields are not used, so their errors are cleared
            // instead of shown. The DHCP field's own error is set in both cases.
            if (newDeviceObtainIpCheck.Checked)
            {
                errorProvider.SetError(newDeviceIpAddress, string.Empty);
                errorProvider.SetError(newDeviceSubMask, string.Empty);
                errorProvider.SetError(newDeviceGateway, string.Empty);
            }
            else
            {
                errorProvider.SetError(newDeviceIpAddress, ethernetData.GetFieldErrorMessage(EthernetFieldsEnum.IPAddress).ShortMessage);
                errorProvider.SetError(newDeviceSubMask, ethernetData.GetFieldErrorMessage(EthernetFieldsEnum.SubnetMask).ShortMessage);
                errorProvider.SetError(newDeviceGateway, ethernetData.GetFieldErrorMessage(EthernetFieldsEnum.Gateway).ShortMessage);
            }

            errorProvider.SetError(
                newDeviceObtainIpCheck,
                ethernetData.GetFieldErrorMessage(EthernetFieldsEnum.DhcpIpMethod).ShortMessage);
        }

        /// <summary>
        /// Checking DHCP zeroes and disables the address fields. Unchecking re-enables them but
        /// leaves the zeros for the user to replace.
        /// </summary>
        private void OnNewDeviceObtainIpChanged(object sender, System.EventArgs e)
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
        /// Rebuilds the visible list from the full cache through the current filter, then tries to
        /// reselect the previously selected device.
        /// </summary>
        private void OnFilterByModelComboSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!_isUpdatingFilterByModel)
            {
                var selectedDevice = GetSelectedNdpDevice();
                devicesListBox.Items.Clear();
                foreach (var device in _devicesCache)
                {
                    AddDeviceToList(device);
                }
                devicesListBox.SelectedItem = selectedDevice;
                UpdateDevicesLabel();
            }
        }

        /// <summary>
        /// Returns null when nothing is selected; callers that skip this check rely on an earlier
        /// SelectedIndex test.
        /// </summary>
        private NdpDevice GetSelectedNdpDevice()
        {
            if (devicesListBox.SelectedIndex < 0)
            {
                return null;
            }

            return (NdpDevice) devicesListBox.SelectedItem;
        }

        /// <summary>
        /// Copies the selected device into the read-only panel and enables both groups. With no
        /// selection, it resets and disables them.
        /// </summary>
        private void UpdateDeviceConfigurations()
        {
            if (devicesListBox.SelectedIndex >= 0)
            {
                var device = GetSelectedNdpDevice();
                curDeviceModelTextbox.Text = device.Model;
                curDeviceVersionTextbox.Text = device.Version.ToString();
                curDeviceObtainIpCheck.CheckState = device.DhcpState;
                curDeviceIpAddress.Text = device.IpAddress;
                curDeviceSubMask.Text = device.SubnetMask;
                curDeviceGateway.Text = device.Gateway;
                curDeviceMacAddressTextbox.Text = device.MacAddress;
                curDeviceConfigGroup.Enabled = true;
                newDeviceConfigGroup.Enabled = true;

                // The new-settings fields are seeded from the first selected device only. Later
                // selections leave the user's entries in place.
                if (_isFirstDeviceSelected)
                {
                    newDeviceIpAddress.Text = device.IpAddress;
                    newDeviceSubMask.Text = device.SubnetMask;
                    newDeviceGateway.Text = device.Gateway;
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
        /// Quotes one argument so the child process's command-line parser splits it back unchanged.
        /// Empty or null becomes "". Text without space, tab or quote is returned as is,
        /// backslashes included; for example, a\b stays a\b.
        /// </summary>
        private static string QuoteArgument(string argument)
        {
            if (string.IsNullOrEmpty(argument))
            {
                return "\"\"";
            }

            if (argument.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
            {
                return argument;
            }

            var builder = new StringBuilder("\"");
            var backslashes = 0;
            // Backslashes are counted and written only when the next character is known. Before a
            // quote they are doubled, plus one to escape the quote; elsewhere they stay single.
            // For example, say "hi" becomes "say \"hi\"", and x\" becomes "x\\\"".
            foreach (var ch in argument)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }

                builder.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                builder.Append(ch);
            }

            // Trailing backslashes are doubled so they do not escape the closing quote: a b\
            // becomes "a b\\".
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        /// <summary>
        /// Uses the tool in the debug folder if it exists there, otherwise the one in the common
        /// folder, and runs it from its own directory. The command name and each argument are
        /// quoted separately, and standard output is redirected, which requires UseShellExecute to
        /// be false.
        /// </summary>
        private static Process StartCommand(string commandName, params string[] commandArgs)
        {
            var commandPath = Path.Combine(ProductDef.CommonDebugFolder, "EasyConn.exe");
            if (!File.Exists(commandPath))
            {
                commandPath = Path.Combine(ProductDef.CommonFolder, "EasyConn.exe");
            }
            var args = string.Join(" ", new[] { commandName }.Concat(commandArgs).Select(QuoteArgument));
            var workingDir = Path.GetDirectoryName(commandPath);
            return Process.Start(
                new ProcessStartInfo
                    {
                        FileName = commandPath,
                        Arguments = args,
                        WorkingDirectory = workingDir,
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    });
        }

        /// <summary>
        /// The calling thread waits for the tool to exit; the result is the exit code alone, and
        /// standard output is not read.
        /// </summary>
        private static int ExecuteCommand(string commandName, params string[] commandArgs)
        {
            using (var process = StartCommand(commandName, commandArgs))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// The process starts only when enumeration begins and is disposed when enumeration ends or
        /// the caller leaves the foreach early. Reading to end of output before WaitForExit keeps
        /// the child from stalling on a full output pipe.
        /// </summary>
        private static IEnumerable<string> ReadOutputCommand(string commandName, params string[] commandArgs)
        {
            using (var process = StartCommand(commandName, commandArgs))
            {
                var stdout = process.StandardOutput;

                string line;
                while ((line = stdout.ReadLine()) != null)
                {
                    yield return line;
                }
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Every device the scan accepted, whatever the current filter. It is written only on the
        /// UI thread, through posted AddDevice calls and ScanDevices.
        /// </summary>
        private readonly List<NdpDevice> _devicesCache = new List<NdpDevice>();

        /// <summary>
        /// Clears the cache and list on the UI thread, then reads the tool's scan output on a
        /// thread-pool thread. Only local counters are touched on that thread; control and cache
        /// updates are posted. The refresh button stays disabled until the final posted action.
        /// </summary>
        private void ScanDevices()
        {
            _isFillingDevicesList = true;
            refreshButton.Enabled = false;
            _devicesCache.Clear();
            devicesListBox.Items.Clear();
            UpdateDeviceConfigurations();

            ThreadPool.QueueUserWorkItem(
                _ =>
                {
                    var adapterIdx = 0;
                    var adaptersCount = 0;
                    var deviceIdx = 0;
                    var devicesCount = 0;

                    // This local function hides the instance UpdateDevicesLabel inside the lambda.
                    // It posts the progress text, and the posted lambda reads the captured
                    // counters when it runs, so it shows their values at that moment.
                    void UpdateDevicesLabel()
                    {
                        PostToUiThread(
                            () =>
                            {
                                var culture = CultureInfo.CurrentCulture;
                                var devicesDiscoveredLine1 = string.Format(
                                    culture,
                                    Evsatro.Resources.Strings.ScanNetwork_ScanningDevicesLine1,
                                    adapterIdx,
                                    adaptersCount);
                                var devicesDiscoveredLine2 = string.Format(
                                    culture,
                                    Evsatro.Resources.Strings.ScanNetwork_ScanningDevicesLine2,
                                    deviceIdx,
                                    devicesCount);
                                devicesLabel.Text = devicesDiscoveredLine1 + "\r\n" + devicesDiscoveredLine2;
                            });
                    }

                    bool end = false;
                    try
                    {
                        UpdateDevicesLabel();

                        foreach (var output in ReadOutputCommand("scan", "--progress"))
                        {
                            UpdateDevicesLabel();

                            if (output.Length == 0)
                            {
                                continue;
                            }

                            // Lines starting with '#' are progress markers of the form
                            // "#name:value". Interface and device counts are added up, "#scanning"
                            // and "#not_found_device" advance the indexes, "#this_is_the_end"
                            // stops reading, and unknown markers are ignored. A count that does
                            // not parse throws and ends the scan through the catch.
                            if (output[0] == '#')
                            {
                                var fields = output.Split(':');
                                switch (fields[0])
                                {
                                    case "#interfaces":
                                        adaptersCount += int.Parse(fields[1], CultureInfo.InvariantCulture);
                                        break;
                                    case "#scanning":
                                        adapterIdx++;
                                        break;
                                    case "#devices":
                                        devicesCount += int.Parse(fields[1], CultureInfo.InvariantCulture);
                                        break;
                                    case "#not_found_device":
                                        deviceIdx++;
                                        break;
                                    case "#this_is_the_end":
                                        end = true;
                                        break;
                                }

                                if (end)
                                {
                                    break;
                                }
                                else
                                {
                                    continue;
                                }
                            }

                            // A device line needs at least 10 tab-separated fields, in this order:
                            // type, id, version, MAC, IP, mask, gateway, DHCP, name, interface.
                            // Shorter lines are skipped.
                            var deviceInfo = output.Split('\t');
                            if (deviceInfo.Length >= 10)
                            {
                                deviceIdx++;
                                var deviceType = deviceInfo[0];
                                var deviceId = deviceInfo[1];
                                var ndpDevice = new NdpDevice(deviceInfo[9], deviceId, deviceInfo[8], deviceInfo[2], deviceInfo[7],
                                                              deviceInfo[3], deviceInfo[4], deviceInfo[5], deviceInfo[6]);

                                // The accept check and the cache and list updates run on the UI
                                // thread, so lazyValidDeviceIds is built there and _devicesCache
                                // is never written from the scan thread.
                                void AddDevice()
                                {
                                    var deviceFilter = $"{deviceType}_{deviceId}";
                                    if (_showAllDevices || lazyValidDeviceIds.Value.Contains(deviceFilter))
                                    {
                                        _devicesCache.Add(ndpDevice);
                                        AddDeviceToList(ndpDevice);
                                    }
                                }

                                PostToUiThread(AddDevice);
                            }
                        }

                        UpdateDevicesLabel();
                    }
                    catch (Exception)
                    {
                        PostToUiThread(() => ShowError(Evsatro.Resources.Strings.EasyConnection_Error));
                    }
                    finally
                    {
                        // Posted last, after all earlier posts, so the filter combo is rebuilt
                        // from the complete cache; it then shows the final count label because
                        // _isFillingDevicesList is cleared first.
                        void action()
                        {
                            _isFillingDevicesList = false;
                            refreshButton.Enabled = true;
                            UpdateFilterByModelCombo();
                        }
                        PostToUiThread(action);
                    }
                });
        }

        /// <summary>
        /// Queues the action on the captured context without waiting for it. The action is dropped
        /// if the form is being or has been disposed, so scan results that arrive after closing do
        /// not touch disposed controls.
        /// </summary>
        private void PostToUiThread(Action doAction)
        {
            _syncContext.Post(
                state =>
                    {
                        if (!Disposing && !IsDisposed)
                        {
                            doAction();
                        }
                    },
                null);
        }

        /// <summary>
        /// Shows the number of listed devices against the number cached, for example 2 of 5 when a
        /// filter hides three.
        /// </summary>
        private void UpdateDevicesLabel()
        {
            if (_isFillingDevicesList)
            {
                return;
            }

            devicesLabel.Text = string.Format(
                CultureInfo.CurrentCulture,
                Evsatro.Resources.Strings.ScanNetwork_Devices,
                devicesListBox.Items.Count, _devicesCache.Count);
        }

        /// <summary>
        /// Row of the filter combo: Model is displayed and Id is the selected value that
        /// AddDeviceToList compares against.
        /// </summary>
        private class DeviceFilterModel
        {
            public string Model { get; set; }

            public string Id { get; set; }
        }

        /// <summary>
        /// The combo is bound once to a BindingSource and refilled on each call. The first row is
        /// "All" with a null Id, followed by one row per distinct non-empty model in alphabetical
        /// order. Each row carries the Id of the first cached device with that model.
        /// </summary>
        private void UpdateFilterByModelCombo()
        {
            try
            {
                _isUpdatingFilterByModel = true;
                var lastSelected = filterByModelCombo.SelectedItem;
                var dataSource = filterByModelCombo.DataSource as System.Windows.Forms.BindingSource;
                if (dataSource == null)
                {
                    dataSource = new System.Windows.Forms.BindingSource(new List<DeviceFilterModel>(), null);
                    filterByModelCombo.DisplayMember = nameof(DeviceFilterModel.Model);
                    filterByModelCombo.ValueMember = nameof(DeviceFilterModel.Id);
                    filterByModelCombo.DataSource = dataSource;
                }

                dataSource.Clear();
                dataSource.Add(
                    new DeviceFilterModel
                        {
                            Model = Evsatro.Resources.Strings.ScanNetwork_All,
                            Id = null,
                        });

                var models =
                    from device in _devicesCache
                    where !string.IsNullOrEmpty(device.Model)
                    group device by device.Model
                    into g
                    orderby g.Key
                    select new DeviceFilterModel
                               {
                                   Model = g.Key,
                                   Id = g.First().Id,
                               };
                foreach (var model in models)
                {
                    dataSource.Add(model);
                }

                // The guard is lifted before the selection is restored, so restoring it fires the
                // change handler and refills the list for that filter.
                _isUpdatingFilterByModel = false;

                if (lastSelected != null)
                {
                    filterByModelCombo.SelectedItem = lastSelected;
                }
                else if (dataSource.Count > 0)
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

        private void ShowInformation(string message)
        {
            System.Windows.Forms.MessageBox.Show(this, message,
                                                 Evsatro.Resources.Strings.EasyConnection_Title,
                                                 System.Windows.Forms.MessageBoxButtons.OK,
                                                 System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        private void ShowError(string text)
        {
            System.Windows.Forms.MessageBox.Show(this, text, Evsatro.Resources.Strings.EasyConnection_Title,
                                                 System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
        }

        /// <summary>
        /// The No button is the default, so pressing Enter declines the change.
        /// </summary>
        private bool ShowApplyPrompt()
        {
            var message = Evsatro.Resources.Strings.ScanNetwork_VeryCriticalWarning;
            var result = System.Windows.Forms.MessageBox.Show(this, message, Evsatro.Resources.Strings.EasyConnection_Title,
                                                              System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning,
                                                              System.Windows.Forms.MessageBoxDefaultButton.Button2);
            return result == System.Windows.Forms.DialogResult.Yes;
        }

        /// <summary>
        /// SelectedValue is null for "All" or when nothing is selected, and then every device is
        /// added; otherwise only devices whose Id equals the row's Id are added.
        /// </summary>
        private void AddDeviceToList(NdpDevice ndpDevice)
        {
            var modelFilter = filterByModelCombo.SelectedValue as string;
            if (modelFilter == null || ndpDevice.Id == modelFilter)
            {
                devicesListBox.Items.Add(ndpDevice);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls from resources. It wires the three new-address boxes
        /// and the DHCP checkbox to OnIpAddressValidating, the DHCP checkbox to
        /// OnNewDeviceObtainIpChanged, list selection to OnDevicesListSelectIndexChanged, the
        /// filter combo to its handler, and Load to the first scan.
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
            this.refreshButton.Image = (System.Drawing.Image)Evsatro.Resources.Icons.Refresh_Black_24x24;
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
    }
}
