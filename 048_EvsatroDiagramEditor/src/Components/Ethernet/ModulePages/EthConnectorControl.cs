/*
 * Shows and edits the settings of one Ethernet connector and keeps its visibility rules consistent
 * with the other connectors on the same device. LoadForm binds each control to a named property
 * through the loader and must run before anything reads EthConnectorBinding, because that property
 * casts loader.DeviceBinding. Any property change runs UpdateStatus, which refreshes this control
 * and then every other control listed in the shared connector info. Each refresh suspends
 * validation, recomputes which groups and rows are visible, and then validates once. A connector
 * that a preceding connector claims for its redundant or switch pair shows only a warning panel in
 * place of its settings.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using CodeBase;
using CodeBaseUI.Loader;
using iptb;
using System;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Utility;
using UtilityUI;
using UtilityUI.Controls;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.DeviceObject;
using CodeObject;

namespace Evsatro.DiagramEditor.Components.Ethernet.ModulePages
{
    public partial class EthConnectorControl : UserControl
    {
        /// <summary>
        /// Capability flags built from the connector in LoadForm; they decide DHCP support, the
        /// always-enabled rule, IP method support and switchover support.
        /// </summary>
        private EthernetValidationOptions options;
        private EthernetVerifierHelper helper;
        private FormParameterLoader loader;
        /// <summary>
        /// False from LoadForm until Reload, so the DHCP handler does not change the mode radio
        /// buttons while values are still being loaded.
        /// </summary>
        private bool canUpdateMode;

        public EthConnectorControl()
        {
            InitializeComponent();

            // Sizes the third column of the address table to the error icon's width, so an error
            // shown next to an address field has its own column.
            var width = ErrorProvider.Icon.Width;
            EthernetPortParamLayout.ColumnStyles[2].Width = width;

            enableConnector.EnabledChanged += OnEnableConnectorEnabledChanged;
            chkIpAutomatic.CheckedChanged += OnChkIpAutomaticCheckedChanged;
            // The service is a shared instance, so the handler is removed on dispose; otherwise
            // the service would keep this control alive and keep calling into it.
            Disposed += OnDisposed;

            EthConnectorService.Instance.NX5000Changed += OnNX5000Changed;
        }

        public EthConnectorBinding EthConnectorBinding => (EthConnectorBinding)loader.DeviceBinding;

        private bool HasFlagSupportDhcp => options.HasFlag(EthernetValidationOptions.SupportDhcp);

        private bool HasFlagAlwaysEnabled => options.HasFlag(EthernetValidationOptions.AlwaysEnabled);

        public bool IsRedundant { get; private set; }

        public bool OnlineState { get; set; }

        /// <summary>
        /// Subscribes to the loader's events, binds every control to its property name and records
        /// whether the connector is redundant. IsRedundant is set only after the bindings exist,
        /// and it controls whether the cluster IP method row is shown.
        /// </summary>
        public void LoadForm(FormParameterLoader loader, bool onlineState)
        {
            OnlineState = onlineState;
            canUpdateMode = false;
            helper = new EthernetVerifierHelper(loader.Adapter);
            this.loader = loader;
            loader.Reloaded += OnLoaderReloaded;
            loader.ControlReloaded += OnLoaderControlReloaded;
            loader.PropertyValueChanged += OnLoaderPropertyValueChanged;

            var ethConnector = EthConnectorBinding.GetEthConnector();
            options = EthernetValidationOptionsFactory.Create(ethConnector);

            // These arrays are passed as the fourth argument of LoadControl for the address,
            // gateway and mode bindings.
            string[] subnetInRedundant = { "SubnetMask", "Gateway" };
            string[] subnetInList = { "SubnetMask" };
            string[] dhcpInModbus = { "IsDhcp" };

            loader.LoadControl("IsEnabled", enableConnector);
            loader.LoadControl("IsDhcp", chkIpAutomatic);
            loader.LoadControl("IpMethod", ipAddressMethodComBox, ipAddressMethodLabel);
            loader.LoadControl("IpAddress", ipAddress, ipAddressLabel, subnetInRedundant);
            loader.LoadControl("IpAddressNonActivePlcA", ipAddressPlcANonActive, ipAddressPlcANonLabel, subnetInRedundant);
            loader.LoadControl("IpAddressNonActivePlcB", ipAddressPlcBNonActive, ipAddressPlcBNonActiveLabel, subnetInRedundant);
            loader.LoadControl("IpAddressActivePlcB", ipAddressPlcBActive, ipAddressPlcBActiveLabel, subnetInRedundant);
            loader.LoadControl("Gateway", gateway, gatewayLabel, subnetInList);
            loader.LoadControl("SubnetMask", subnetMask, subnetMaskLabel);
            loader.LoadControl("IsRedundant", nicTeamingRadioButton, null, dhcpInModbus);
            loader.LoadControl("IsSwitch", switchRadioButton, null, dhcpInModbus);
            loader.LoadControl("PeriodRedundancyTest", periodTestNud, periodTestLabel);
            loader.LoadControl("RetriesRedundancyTest", retriesTestNud, retriesTestLabel);
            loader.LoadControl("SwitchingPeriod", switchingNud, switchingLabel);
            loader.LoadControl("LoopProtectionMode", loopProtectionCombo, loopProtectionLabel);
            loader.LoadControl("RstpBridgePriority", bridgePriorityCombo, bridgePriorityLabel);
            loader.LoadControl("RstpMaxAge", maxAgeNud, maxAgeLabel);
            loader.LoadControl("RstpHelloTime", helloTimeNud, helloTimeLabel);
            loader.LoadControl("RstpForwardDelay", forwardDelayNud, forwardDelayLabel);
            loader.LoadControl("RstpTxHoldCount", txHoldCountNud, txHoldCountLabel);
            loader.LoadControl("RstpPathCost", portsPathCostNud, portsPathCostLabel);
            loader.LoadControl("RstpAutoPortsPathCost", autoPortsPathCost);
            loader.LoadControl("SwitchoverOnFailure", SwitchoverOnFailureCB);

            IsRedundant = ethConnector.ToStub().IsRedundantFrom();
            ClusterIpLayout.Visible = IsRedundant;
        }

        /// <summary>
        /// Refreshes this control and the other connector controls, and only then allows DHCP
        /// changes to reset the mode.
        /// </summary>
        public void Reload()
        {
            UpdateStatus();
            canUpdateMode = true;
        }

        /// <summary>
        /// The normal radio button has no property bound to it, so when neither the redundant nor
        /// the switch button is checked the group would have no selection. In that case this checks
        /// the default button.
        /// </summary>
        static void CheckDefaultRadioButton(Control containerControl, RadioButton defaultRadioButton)
        {
            bool IsUnchecked(RadioButton radioButton) => !radioButton.Checked;
            if (containerControl.Controls.OfType<RadioButton>().All(IsUnchecked))
            {
                defaultRadioButton.Checked = true;
            }
        }

        private void OnNX5000Changed(object sender, EthConnectors e) => UpdateStatusAndValidate(e);

        private void OnDisposed(object sender, EventArgs e)
        {
            EthConnectorService.Instance.NX5000Changed -= OnNX5000Changed;
        }

        private void OnLoaderReloaded(object sender, EventArgs e) => UpdateIpMethod();

        /// <summary>
        /// Does nothing before a primary project exists. The false argument limits the refresh to
        /// this control and does not fan out to the other connectors.
        /// </summary>
        private void OnEnableConnectorEnabledChanged(object sender, EventArgs e)
        {
            if (AP.PrimaryProject == null)
            {
                return;
            }

            if (enableConnector.Enabled)
            {
                UpdateStatus(false);
            }
        }

        /// <summary>
        /// Turning on automatic IP forces normal mode. The mode group is hidden while DHCP is on.
        /// </summary>
        private void OnChkIpAutomaticCheckedChanged(object sender, EventArgs e)
        {
            if (canUpdateMode && chkIpAutomatic.Checked)
            {
                normalRadioButton.Checked = true;
            }
        }

        /// <summary>
        /// The handler is removed first so that repeated calls never subscribe it twice. When DHCP
        /// is not supported, the box stays enabled only while it is checked: the user can clear an
        /// inherited DHCP setting but cannot turn it back on. The handler is added again so that
        /// clearing the box runs this method again and disables it.
        /// </summary>
        private void UpdateDhcp()
        {
            chkIpAutomatic.CheckedChanged -= OnDhcpCheckedChanged;
            if (HasFlagSupportDhcp)
            {
                return;
            }

            chkIpAutomatic.Enabled = chkIpAutomatic.Checked;
            chkIpAutomatic.CheckedChanged += OnDhcpCheckedChanged;
        }

        private void OnDhcpCheckedChanged(object sender, EventArgs e) => UpdateDhcp();

        /// <summary>
        /// The handler stays attached only while the always-enabled rule applies and the box is
        /// unchecked. In that state every toggle refreshes the status. Once the box is checked
        /// again, the next call detaches the handler and returns.
        /// </summary>
        private void UpdateEnable()
        {
            enableConnector.CheckedChanged -= OnEnableCheckedChanged;
            if (!HasFlagAlwaysEnabled || enableConnector.Checked)
            {
                return;
            }

            UpdateStatus();
            enableConnector.CheckedChanged += OnEnableCheckedChanged;
        }

        private void OnEnableCheckedChanged(object sender, EventArgs e) => UpdateEnable();

        private void OnLoaderControlReloaded(object sender, PropertyEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsEnabled": UpdateEnable(); break;
                case "IsDhcp": UpdateDhcp(); break;
            }
        }

        /// <summary>
        /// Every property change refreshes all connectors, because one connector's mode can hide or
        /// show settings on its neighbours. Only an IpMethod change relabels the address rows.
        /// </summary>
        private void OnLoaderPropertyValueChanged(object sender, PropertyEventArgs e)
        {
            UpdateStatus();
            if (e.PropertyName == "IpMethod")
            {
                UpdateIpMethod();
            }
        }

        private EthConnectorBinding GetPreviousEthernet(EthConnectors ethConnectors) => ethConnectors.GetPreviousEthConnectorBind(EthConnectorBinding);

        private EthConnectorBinding GetNextEthernet(EthConnectors ethConnectors) => ethConnectors.GetNextEthConnectorBind(EthConnectorBinding);

        private EthConnectorInfo GetEthConnectorInfos() => helper.GetEthConnectorInfosCached(EthConnectorBinding);

        /// <summary>
        /// The shared info lists all connector controls, including this one. This control is
        /// skipped because UpdateStatus has already refreshed it.
        /// </summary>
        private void UpdateOtherEthConnectorControls(EthConnectorInfo infos)
        {
            foreach (var item in infos.EthConnectorControls)
            {
                // No change on this control -> update the other
                if (this != item)
                {
                    item.UpdateStatusAndValidate(infos.EthConnectors);
                }
            }
        }

        /// <summary>
        /// The refresh of this control and of the others runs inside one TempCache scope, which
        /// also covers the cached connector info lookup.
        /// </summary>
        private void UpdateStatus(bool updateOtherEthConnectors = true)
        {
            using (TempCache.Start())
            {
                var infos = GetEthConnectorInfos();
                UpdateStatusAndValidate(infos.EthConnectors);

                if (updateOtherEthConnectors)
                {
                    UpdateOtherEthConnectorControls(infos);
                }
            }
        }

        /// <summary>
        /// A null message format means the previous connector does not take this one into a
        /// redundant or switch pair, so no warning is shown. Otherwise the format is filled with
        /// the previous connector's name.
        /// </summary>
        private bool UpdateWarning(EthConnectorBinding previousEthConnectorBind)
        {
            var messageFormat = previousEthConnectorBind.GetModeMessage(StringsLocal.Ethernet_ThisIsSecondNet_Redundant, StringsLocal.Ethernet_ThisIsSecondNet_Switch);
            if (messageFormat is null)
            {
                return false;
            }

            var previousName = previousEthConnectorBind.GetEthConnectorName();
            var warning = string.Format(CultureInfo.InvariantCulture, messageFormat, previousName);

            WarningLabel.Text = warning;
            return true;
        }

        /// <summary>
        /// Walks the connectors from the first id, stepping two ids past a connector in redundant
        /// or switch mode because its partner occupies the next id. The walk stops at the first id
        /// with no connector. Example: ids 1, 2 and 3, with 1 redundant and enabled and 3 enabled,
        /// visits 1 and then 3 and returns 2.
        /// </summary>
        private static int CountConnectorsEnabled(EthConnectors ethConnectors)
        {
            if (ethConnectors.Count == 0)
            {
                return 0;
            }

            var count = 0;

            int index = ethConnectors.Ids.First();
            while (ethConnectors.TryGetById(index, out EthConnectorBinding ethConnectorBinding))
            {
                if (ethConnectorBinding.IsEnabled)
                {
                    count++;
                }

                index += ethConnectorBinding.IsRedundantOrSwitchMode() ? 2 : 1;
            }
            return count;
        }

        /// <summary>
        /// Sets which address rows are visible and how they are labelled for the selected IP
        /// method. The layout is suspended inside the try block so that every early return still
        /// resumes it in the finally block. A method not matched below leaves the rows as they
        /// were.
        /// </summary>
        private void UpdateIpMethod()
        {

            var method = EthConnectorBinding.IpMethod;
            try
            {
                EthernetPortParamLayout.SuspendLayout();

                if (!options.HasFlag(EthernetValidationOptions.SupportIpMethod))
                {
                    loader.SetVisible("IpMethod", false);
                }

                if (!IsRedundant)
                {
                    HidePlcRedundantControls();
                    return;
                }

                var ip = CodeBase.Customization.Oem.GetString("Ethernet_IPA");
                var ipActive = CodeBase.Customization.Oem.GetString("Ethernet_IPAActive");
                var ipNonActive = CodeBase.Customization.Oem.GetString("Ethernet_IPANonActive");
                var ipB = CodeBase.Customization.Oem.GetString("Ethernet_IPB");
                var ipActiveB = CodeBase.Customization.Oem.GetString("Ethernet_IPBActive");
                var ipNonActiveB = CodeBase.Customization.Oem.GetString("Ethernet_IPBNonActive");

                // The IP methods are 051's (the values of parameter 14), labelled as its Ethernet helper
                // labels them. With fixed addresses only the main address and PLC B's address stay
                // visible. The two non-active rows are hidden.
                if (method == IpMethodEnum.FixedIP)
                {
                    ipAddressLabel.Text = ip;
                    Show("IpAddressActivePlcB", ipB);
                    Show("IpAddressNonActivePlcA");
                    Show("IpAddressNonActivePlcB");
                    return;
                }

                // Exchange mode keeps only PLC A's non-active row. The Show calls without text
                // hide the other two rows.
                if (method == IpMethodEnum.ExchangeIp)
                {
                    ipAddressLabel.Text = CodeBase.Customization.Oem.GetString("Ethernet_IPActive");
                    Show("IpAddressNonActivePlcA", CodeBase.Customization.Oem.GetString("Ethernet_IPNonActive"));
                    Show("IpAddressActivePlcB");
                    Show("IpAddressNonActivePlcB");
                    return;
                }

                // SimultaneousIp labels the non-active rows with the plain A/B address texts. ActiveIP
                // uses the non-active texts instead.
                if (method == IpMethodEnum.ActiveIP || method == IpMethodEnum.SimultaneousIp)
                {
                    // Example: with SimultaneousIp, PLC A's non-active row is labelled with the
                    // plain A address text, ip. With ActiveIP the same row gets ipNonActive.
                    var isReverse = method == IpMethodEnum.SimultaneousIp;
                    ipAddressLabel.Text = CodeBase.Customization.Oem.GetString("Ethernet_IPActive");
                    Show("IpAddressNonActivePlcA", isReverse ? ip : ipNonActive);
                    Show("IpAddressNonActivePlcB", isReverse ? ipB : ipNonActiveB);
                    Show("IpAddressActivePlcB");
                    return;
                }

                // Multiple mode is the only case that shows all three extra rows, each with an
                // active or non-active label.
                if (method == IpMethodEnum.MultipleIp)
                {
                    ipAddressLabel.Text = ipActive;
                    Show("IpAddressNonActivePlcA", ipNonActive);
                    Show("IpAddressNonActivePlcB", ipNonActiveB);
                    Show("IpAddressActivePlcB", ipActiveB);
                }
            }
            finally
            {
                EthernetPortParamLayout.ResumeLayout();
            }

            void HidePlcRedundantControls() =>
                SetVisible(false, "IpAddressActivePlcB", "IpAddressNonActivePlcA", "IpAddressNonActivePlcB");

            // An empty or missing label text hides the row. This includes an OEM string that
            // resolves to an empty string.
            void Show(string propertyName, string text = null)
            {
                var isShow = !string.IsNullOrEmpty(text);
                loader.SetVisible(propertyName, isShow);
                if (isShow)
                {
                    loader.SetLabelText(propertyName, text);
                }
            }
        }

        /// <summary>
        /// Validation is suspended while visibility changes. The finally block resumes it and
        /// validates all fields once, even if the update throws.
        /// </summary>
        private void UpdateStatusAndValidate(EthConnectors ethConnectors)
        {
            try
            {
                loader.SuspendAllValidation();
                UpdateStatus(ethConnectors);
            }
            finally
            {
                loader.ResumeAllValidation();
                loader.ValidateAll();
            }
        }

        /// <summary>
        /// The warning and the main layout are exclusive. When this connector belongs to the
        /// previous one's pair, nothing else is recomputed.
        /// </summary>
        private void UpdateStatus(EthConnectors ethConnectors)
        {
            //Settings of the second ethernet...
            var previousEth = GetPreviousEthernet(ethConnectors);
            bool isWarning = UpdateWarning(previousEth);
            WarningLayout.Visible = isWarning;
            MainLayout.Visible = !isWarning;
            if (isWarning)
            {
                return;
            }

            var nextEth = GetNextEthernet(ethConnectors);
            bool isNextBoth = nextEth != null;
            bool isNextRedundantOrSwitch = nextEth.IsRedundantOrSwitchMode();

            var ethConnector = EthConnectorBinding;
            var enabled = CountConnectorsEnabled(ethConnectors);
            // A connector without an enable property counts as enabled, through the default
            // argument of AndIsTrue.
            var isEnabled = AndIsTrue(ethConnector.HasEnable, ethConnector.IsEnabled, true);
            var isDhcp = AndIsTrue(ethConnector.HasDhcp, ethConnector.IsDhcp);
            var isRedundant = AndIsTrue(ethConnector.HasRedundant, ethConnector.IsRedundant);
            var isSwitch = AndIsTrue(ethConnector.HasSwitch, ethConnector.IsSwitch);
            var isNormalMode = !(isRedundant || isSwitch);
            var isReordering = ethConnector.LoopProtectionMode == LoopProtectionMode.Rstp;

            // Static IP
            var isStaticIpVisible = isEnabled && !isDhcp;

            var isModeSupported = isStaticIpVisible
                && (ethConnector.HasRedundant || ethConnector.HasSwitch);

            var isReorderingVisible = isStaticIpVisible
                && isSwitch
                && isReordering;

            chkIpAutomatic.Visible = ethConnector.HasDhcp && isEnabled;
            EthernetPortParamGrp.Visible = isStaticIpVisible;

            // Runs before the mode flags are used, so that the group always has a checked button.
            CheckDefaultRadioButton(ModeLayout, normalRadioButton);

            // Mode choice
            bool isModeVisible = isEnabled && isModeSupported
                // if next card is redundant : mode choice was already chosen in that card
                && ((!isDhcp && isNextBoth && !isNextRedundantOrSwitch)
                    || !isNormalMode);

            // The redundancy and switch parameter groups follow the mode group's visibility and
            // also require a static address.
            var isReorderingParameterVisible = isModeVisible && !isDhcp;

            modeGroup.Visible = isModeVisible;

            // Redundancy parameters
            redundancyGrp.Visible = isReorderingParameterVisible && isRedundant;

            // Switch parameters
            switchGroup.Visible = isReorderingParameterVisible && isSwitch && ethConnector.HasLoopProtectionMode;
            portsPathCostNud.Enabled = !autoPortsPathCost.Checked;

            switchoverOnFailureGroupBox.Visible = isEnabled && HasOptionFlag(EthernetValidationOptions.SupportSwitchoverOnFail);

            // The RSTP rows inside the switch group are shown only in switch mode, with a static
            // address and with loop protection set to RSTP.
            SetVisible(isReorderingVisible, "RstpBridgePriority", "RstpMaxAge", "RstpHelloTime", "RstpForwardDelay", "RstpTxHoldCount", "RstpPathCost", "RstpAutoPortsPathCost");

            // The checkbox state is left alone when the page is online. Offline, a disabled
            // connector can always be enabled again. An enabled one can be disabled only if the
            // count of enabled connectors is not one and the always-enabled rule is off, so the
            // last enabled connector cannot be switched off.
            if (!OnlineState)
            {
                enableConnector.Enabled = !isEnabled || enabled != 1 && !HasFlagAlwaysEnabled;
            }
        }

        /// <summary>
        /// Sets the visibility of each named property through the loader, with this control's
        /// layout suspended so it lays out once.
        /// </summary>
        private void SetVisible(bool visible, params string[] propertyNames)
        {
            SuspendLayout();
            foreach (var propertyName in propertyNames)
            {
                loader.SetVisible(propertyName, visible);
            }
            ResumeLayout();
        }

        /// <summary>
        /// Returns the property's value when the connector has that property, and the default
        /// otherwise. Example: AndIsTrue(false, false, true) returns true.
        /// </summary>
        internal static bool AndIsTrue(bool hasValue, bool isValue, bool defaultValue = false) => hasValue ? isValue : defaultValue;

        private bool HasOptionFlag(EthernetValidationOptions rule) { return options.HasFlag(rule); }
    }
}
