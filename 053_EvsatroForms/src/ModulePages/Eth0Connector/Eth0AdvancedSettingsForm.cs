/*
 * A dialog that edits a connector's advanced Ethernet parameters: redundancy test timings,
 * switchover on failure, the operating mode and the RSTP switch settings. Reload reads each
 * parameter from the editor's connector into a control. It hides or disables controls whose
 * parameter is absent or that the device state should keep fixed, and then validates. Save writes
 * the control values back through ParamUpdater, but only when HasMaxAgeAndForwardDelayError
 * reports no conflict. The event handlers toggle group visibility by mode and loop-protection
 * choice and rerun that same check, which also drives the OK button and the error icon.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using CodeBase.Helper;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.Controls;
using Evsatro.Forms.Util;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.Forms.ModulePages.Eth0Connector
{
    /// <summary>
    /// Help is found through GetOnlineHelpUrl. GetOnlineHelpKeyword returns null, so no keyword
    /// lookup is offered.
    /// </summary>
    public class Eth0AdvancedSettingsForm : Form, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// The loop-protection combo value that shows the RSTP rows and turns on the
        /// max-age/forward-delay check. It is compared as a string with whatever GetComboBoxValue
        /// returns.
        /// </summary>
        private const string RstpLoopVal = "1";
        /// <summary>
        /// Built in the constructor around toolTip and shared by Reload, Save and the handlers,
        /// which use it to fill controls from parameters and to read combo values back.
        /// </summary>
        private ControlConfig _controlConfig;
        /// <summary>
        /// Set by SetReadOnlyForm and cleared at the start of Reload. HasMaxAgeAndForwardDelayError
        /// reads it so that passing validation never re-enables OK on a read-only form.
        /// </summary>
        private bool isReadOnly;

        /// <summary>
        /// Owns the tool tip and error provider, so Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel mainLayout;
        private FlowLayoutPanel buttonLayout;
        private Button cancelButton;
        private Button okButton;
        private GroupBox redundancyGrp;
        private TableLayoutPanel redundancyLayout;
        private Label periodTestLabel;
        private Label retriesTestLabel;
        private Label switchingLabel;
        private NumericUpDownExtended periodTestNud;
        private NumericUpDownExtended retriesTestNud;
        private NumericUpDownExtended switchingNud;
        private ToolTip toolTip;
        private GroupBox modeGroup;
        private FlowLayoutPanel modeLayout;
        private RadioButton normalRadioButton;
        /// <summary>
        /// Radio buttons and nicTeamingCheckBox are alternative UIs for the mode. Reload shows the
        /// three radios when both cluster parameters exist, and otherwise shows only the checkbox.
        /// </summary>
        private RadioButton nicTeamingRadioButton;
        private RadioButton switchRadioButton;
        private CheckBox nicTeamingCheckBox;
        private GroupBox switchoverOnFailureGroupBox;
        private FlowLayoutPanel flowLayoutPanel1;
        private CheckBox SwitchoverOnFailureCB;
        private GroupBox switchGroup;
        private TableLayoutPanel switchLayout;
        private Label loopProtectionLabel;
        private Label helloTimeLabel;
        private Label bridgePriorityLabel;
        private NumericUpDownExtended helloTimeNud;
        private ComboBox loopProtectionCombo;
        private NumericUpDownExtended portsPathCostNud;
        private Label portsPathCostLabel;
        private NumericUpDownExtended txHoldCountNud;
        private Label txHoldCountLabel;
        private NumericUpDownExtended maxAgeNud;
        private Label maxAgeLabel;
        private NumericUpDownExtended forwardDelayNud;
        private Label forwardDelayLabel;
        private CheckBox autoPortsPathCost;
        private ComboBox bridgePriorityCombo;
        /// <summary>
        /// Shows the max-age error next to maxAgeNud; cleared on every validation pass.
        /// </summary>
        private ErrorProvider errorProvider;

        public Eth0AdvancedSettingsForm()
        {
            // Handlers are attached after InitializeComponent because the controls must exist
            // first. The designer also sets normalRadioButton checked, which happens before these
            // handlers are wired, so that initial state raises nothing here.
            InitializeComponent();
            normalRadioButton.CheckedChanged += OnNormalRadioButtonCheckedChanged;
            nicTeamingRadioButton.CheckedChanged += OnNicTeamingRadioButtonCheckedChanged;
            switchRadioButton.CheckedChanged += OnSwitchRadioButtonCheckedChanged;
            nicTeamingCheckBox.CheckedChanged += OnNicTeamingCheckBoxCheckedChanged;
            autoPortsPathCost.CheckedChanged += OnAutoPortsPathCostCheckedChanged;
            loopProtectionCombo.SelectedValueChanged += OnLoopProtectionSelectionChanged;
            // Needs toolTip, which InitializeComponent creates, so this must stay after it.
            _controlConfig = new ControlConfig(toolTip);
            this.Icon = ProductOEMCustomization.FormIcon;
        }

        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification =
            "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.Ethernet.chm::/Ethernet/Ethernet_Advanced.htm";
        }

        /// <summary>
        /// Must be called after Reload. Reload resets isReadOnly, and its final validation would
        /// otherwise turn OK back on.
        /// </summary>
        public void SetReadOnlyForm()
        {
            okButton.Enabled = false;
            isReadOnly = true;
        }

        /// <summary>
        /// Loads every setting from the connector returned by the editor. A parameter that comes
        /// back null leaves its control at its designer defaults.
        /// </summary>
        public void Reload(IEditor editor)
        {
            isReadOnly = false;

            var connector = editor.GetObject<IExplicitConnector>(false);

            //EnableCluster
            var clusterParameter = ParameterHelper.GetConnectorParameter(ParameterId.EnableCluster, connector);

            //EnableClusterRedundancy
            var clusterRedundancyParameter = ParameterHelper.GetConnectorParameter(ParameterId.EnableClusterRedundancy, connector);

            //PSECSTestPeriod
            var periodTestParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpTestPeriod, connector);

            //PSECSTestRetries
            var retriesTestParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpTestRetries, connector);

            //PSECSSwitchingPeriod
            var switchingParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpSwitchingPeriod, connector);

            //EnableSwitchOverOnFailure
            var switchoverOnFailureParameter = ParameterHelper.GetConnectorParameter(ParameterId.EnableSwitchOverOnFailure, connector);

            //RSTPLoopProtection
            var rstpLoopProtectionParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpLoopProtection, connector);

            //RSTPBridgePriority
            var rstpBridgePriorityParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpBridgePriority, connector);

            //RstpMaxAge
            var rstpMaxAgeParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpMaxAge, connector);

            //RstpHelloTime
            var rstpHelloTimeParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpHelloTime, connector);

            //RstpForwardDelay
            var rstpForwardDelayParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpForwardDelay, connector);

            //RstpTxHoldCount
            var rstpTxHoldCountParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpTxHoldCount, connector);

            //RstpPortsPathCost
            var rstpPortsPathCostParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpPortsPathCost, connector);

            //RstpAutoPortsPathCost
            var rstpAutoPortsPathCostParameter = ParameterHelper.GetConnectorParameter(ParameterId.RstpAutoPortsPathCost, connector);

            // Sets the mode check states before the visibility block below reads them. Setting
            // Checked here can already raise the radio handlers.
            LoadModeControls(connector);

            var device = connector.GetDeviceObject();
            // For this device type, the two toggles are locked when the parameter with this id on
            // the device's first connector holds "1". A missing parameter gives null, which
            // differs from "1", so the toggles stay enabled.
            if (device != null && CoDeSysDeviceHelper.IsNX5000(device))
            {
                var enableClusterRedundancyForNx5000Parameter =
                        ParameterHelper.GetConnectorParameter(2147483658L, device.Connectors[0]);
                //Dont allow to switch the Toggles manually while online -> so that we dont get any failures (i.e+ toggle "Switchover On Failure" on manually while already online)
                nicTeamingCheckBox.Enabled = enableClusterRedundancyForNx5000Parameter?.Value !=
                                             (1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                SwitchoverOnFailureCB.Enabled = enableClusterRedundancyForNx5000Parameter?.Value !=
                                                 (1).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            // Applies only when this connector is not "NET 1" but the device's sixth connector is.
            // The loop then finds the "NET 1" Ethernet connector and locks the switchover checkbox
            // if that connector's EnableCluster is true. bool.Parse accepts only "True"/"False" in
            // any case and throws otherwise.
            if (connector.VisibleInterfaceName != "NET 1" &&
                device != null && device.Connectors.Count > 5 && device.Connectors[5] != null &&
                device.Connectors[5].VisibleInterfaceName == "NET 1")
            {
                foreach (IExplicitConnector ethernetConnector in EthernetHelper.EthernetConnectors(device))
                {
                    if (ethernetConnector.VisibleInterfaceName == "NET 1")
                    {
                        var netOneConnectorParameter = ParameterHelper.GetConnectorParameter(ParameterId.EnableCluster, ethernetConnector);
                        SwitchoverOnFailureCB.Enabled = !(netOneConnectorParameter != null &&
                                                          bool.Parse(netOneConnectorParameter.Value));
                        // Only the first connector named "NET 1" is consulted.
                        break;
                    }
                }
            }

            // Both cluster parameters mean the three-way radio mode, so the redundancy group
            // follows the NIC-teaming radio. With only one or none, the checkbox stands in for NIC
            // teaming. The switch group is then shown only if switchRadioButton is already
            // checked, and LoadModeControls never checks it on this path.
            if (clusterParameter != null && clusterRedundancyParameter != null)
            {
                normalRadioButton.Visible = true;
                nicTeamingRadioButton.Visible = true;
                switchRadioButton.Visible = true;
                nicTeamingCheckBox.Visible = false;
                UpdateRedundancyControls(nicTeamingRadioButton.Checked);
                UpdateSwitchControls(switchRadioButton.Checked);
            }
            else
            {
                normalRadioButton.Visible = false;
                nicTeamingRadioButton.Visible = false;
                switchRadioButton.Visible = false;
                nicTeamingCheckBox.Visible = true;
                UpdateRedundancyControls(nicTeamingCheckBox.Checked);
                UpdateSwitchControls(switchRadioButton.Checked);
            }

            //Redundancy

            periodTestLabel.Text = Strings.Eth0AdvancedSettingsForm_TestRedundancyPeriod;

            // Each timing is loaded only when its parameter exists. What SetNumericUpDown does
            // with the label and control is left to ControlConfig.
            if (periodTestParameter != null)
            {
                _controlConfig.SetNumericUpDown(
                    periodTestLabel,
                    periodTestNud,
                    periodTestParameter);
            }

            retriesTestLabel.Text = Strings.Eth0AdvancedSettingsForm_TestRedundancyRetries;

            if (retriesTestParameter != null)
            {
                _controlConfig.SetNumericUpDown(
                    retriesTestLabel,
                    retriesTestNud,
                    retriesTestParameter);
            }

            switchingLabel.Text = Strings.Eth0AdvancedSettingsForm_SwitchingPeriod;

            if (switchingParameter != null)
            {
                _controlConfig.SetNumericUpDown(
                    switchingLabel,
                    switchingNud,
                    switchingParameter);
            }

            //Switch
            if (rstpLoopProtectionParameter != null)
            {
                // If this changes the combo's selected value, OnLoopProtectionSelectionChanged
                // runs and shows or hides the RSTP rows to match.
                _controlConfig.SetComboBox(loopProtectionLabel, loopProtectionCombo, rstpLoopProtectionParameter);
            }

            if (rstpBridgePriorityParameter != null)
            {
                // Bridge priority is the only combo loaded with the extra false argument.
                _controlConfig.SetComboBox(bridgePriorityLabel, bridgePriorityCombo, rstpBridgePriorityParameter, false);
            }

            if (rstpMaxAgeParameter != null)
            {
                _controlConfig.SetNumericUpDown(maxAgeLabel, maxAgeNud, rstpMaxAgeParameter);
            }

            if (rstpHelloTimeParameter != null)
            {
                _controlConfig.SetNumericUpDown(helloTimeLabel, helloTimeNud, rstpHelloTimeParameter);
            }

            if (rstpForwardDelayParameter != null)
            {
                _controlConfig.SetNumericUpDown(forwardDelayLabel, forwardDelayNud, rstpForwardDelayParameter);
            }

            if (rstpTxHoldCountParameter != null)
            {
                _controlConfig.SetNumericUpDown(txHoldCountLabel, txHoldCountNud, rstpTxHoldCountParameter);
            }

            if (rstpPortsPathCostParameter != null)
            {
                _controlConfig.SetNumericUpDown(portsPathCostLabel, portsPathCostNud, rstpPortsPathCostParameter);
            }

            if (rstpAutoPortsPathCostParameter != null)
            {
                _controlConfig.SetCheckBox(autoPortsPathCost, rstpAutoPortsPathCostParameter);
            }

            this.Icon = ProductOEMCustomization.FormIcon;
            redundancyGrp.Text = Strings.Eth0AdvancedSettingsForm_EnableRedundancy;
            // Without EnableCluster, the redundancy timings stay visible but cannot be edited.
            redundancyLayout.Enabled = (clusterParameter != null);

            //Switchover on failure
            if (switchoverOnFailureParameter != null)
            {
                SwitchoverOnFailureCB.Text = Strings.Eth0AdvancedSettingsForm_SwitchoverOnFailureGB;
                // Visibility depends on the device-level redundancy state, not on this connector's
                // parameter. The checkbox state is still loaded from the parameter, and bool.Parse
                // throws on anything but true/false text.
                switchoverOnFailureGroupBox.Visible =
                    RedundancyHelper.IsClusterRedundantEnabledFrom(Stubber.ToStub(device));
                switchoverOnFailureGroupBox.Text = Strings.Eth0AdvancedSettingsForm_SwitchoverOnFailure;
                SwitchoverOnFailureCB.Checked = bool.Parse(switchoverOnFailureParameter.Value);
            }
            else
            {
                switchoverOnFailureGroupBox.Visible = false;
            }

            switchGroup.Text = Strings.Eth0AdvancedSettingsForm_SwitchConfigurations;

            // Validates the loaded values so the error icon and OK button match them before the
            // dialog is shown. The return value is not needed here.
            HasMaxAgeAndForwardDelayError();
        }

        /// <summary>
        /// Writes nothing at all while the max-age/forward-delay conflict exists. The same check
        /// runs again here, so a caller cannot save conflicting values even with OK enabled.
        /// </summary>
        public void Save(IEditor editor)
        {
            var ci = System.Globalization.CultureInfo.InvariantCulture;

            // Decimal values are written with the invariant culture, so 2.5 becomes "2.5" whatever
            // the user's locale.
            void UpdateFromNumericUpDown(NumericUpDown nud, long parameterId, bool ignoreNull) =>
                ParamUpdater.UpdateParameterValue(nud.Value.ToString(ci), editor, parameterId, ignoreNull, null);

            void UpdateFromCheckbox(CheckBox checkbox, long parameterId, bool ignoreNull) =>
                UpdateBool(checkbox.Checked, parameterId, ignoreNull);

            void UpdateFromRadioButton(RadioButton radioButton, long parameterId, bool ignoreNull) =>
                UpdateBool(radioButton.Checked, parameterId, ignoreNull);

            void UpdateFromComboBox(ComboBox combo, long parameterId, bool ignoreNull)
            {
                var value = _controlConfig.GetComboBoxValue(combo);

                // A combo with no value is skipped, and its parameter keeps its old value.
                if (value != null)
                {
                    ParamUpdater.UpdateParameterValue(value, editor, parameterId, ignoreNull, null);
                }
            }

            // bool.ToString gives "True"/"False", and the upper-casing turns that into
            // "TRUE"/"FALSE". The comparer is passed along with the value to ParamUpdater.
            void UpdateBool(bool value, long parameterId, bool ignoreNull) =>
                ParamUpdater.UpdateParameterValue(value.ToString(ci).ToUpperInvariant(), editor, parameterId, ignoreNull, StringComparer.OrdinalIgnoreCase);

            if (!HasMaxAgeAndForwardDelayError())
            {
                UpdateFromNumericUpDown(periodTestNud, ParameterId.RstpTestPeriod, true);
                UpdateFromNumericUpDown(retriesTestNud, ParameterId.RstpTestRetries, true);
                UpdateFromNumericUpDown(switchingNud, ParameterId.RstpSwitchingPeriod, true);
                UpdateFromNumericUpDown(maxAgeNud, ParameterId.RstpMaxAge, true);
                UpdateFromNumericUpDown(helloTimeNud, ParameterId.RstpHelloTime, true);
                UpdateFromNumericUpDown(forwardDelayNud, ParameterId.RstpForwardDelay, true);
                UpdateFromNumericUpDown(txHoldCountNud, ParameterId.RstpTxHoldCount, true);
                UpdateFromNumericUpDown(portsPathCostNud, ParameterId.RstpPortsPathCost, true);
                UpdateFromCheckbox(autoPortsPathCost, ParameterId.RstpAutoPortsPathCost, true);
                UpdateFromComboBox(loopProtectionCombo, ParameterId.RstpLoopProtection, true);
                UpdateFromComboBox(bridgePriorityCombo, ParameterId.RstpBridgePriority, true);
                // All of these pass true for ignoreNull, while the mode writes below pass false.
                UpdateFromCheckbox(SwitchoverOnFailureCB, ParameterId.EnableSwitchOverOnFailure, true);

                // Nothing mode-related is written when EnableCluster is absent. In radio mode,
                // each flag takes its radio's state. Normal mode therefore writes false to both:
                // switch mode sets only EnableClusterRedundancy, and NIC teaming sets only
                // EnableCluster.
                if (ParamUpdater.ExistsParameter(editor, ParameterId.EnableCluster))
                {
                    if (ParamUpdater.ExistsParameter(editor, ParameterId.EnableClusterRedundancy))
                    {
                        UpdateFromRadioButton(switchRadioButton, ParameterId.EnableClusterRedundancy, false);
                        UpdateFromRadioButton(nicTeamingRadioButton, ParameterId.EnableCluster, false);
                    }
                    else
                    {
                        UpdateFromCheckbox(nicTeamingCheckBox, ParameterId.EnableCluster, false);
                    }
                }
            }
        }

        #region Mode

        //no change of input
        private void OnNormalRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            // Leaving or entering normal mode changes whether switch mode is active, so validation
            // reruns. CheckedChanged fires on both the radio losing and the radio gaining the
            // check.
            HasMaxAgeAndForwardDelayError();
        }

        //toggle redundancy controls
        private void OnNicTeamingCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            UpdateRedundancyControls(nicTeamingCheckBox.Checked);
        }

        //toggle redundancy controls
        private void OnNicTeamingRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            UpdateRedundancyControls(nicTeamingRadioButton.Checked);
            // Revalidation is needed because the check applies only in switch mode.
            HasMaxAgeAndForwardDelayError();
        }

        //show/hide redundancy controls depending on given value
        private void UpdateRedundancyControls(bool enable)
        {
            // Hides the group rather than disabling it. Its values are still written by Save.
            redundancyGrp.Visible = enable;
        }

        //toggle switch configurations
        private void OnSwitchRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            UpdateSwitchControls(switchRadioButton.Checked);
            HasMaxAgeAndForwardDelayError();
        }

        //show/hide switch configurations depending on given value
        private void UpdateSwitchControls(bool enable)
        {
            // Like the redundancy group, this is only hidden, and Save still writes its values.
            switchGroup.Visible = enable;
        }

        #endregion Mode

        #region Bridge Priority

        private void OnAutoPortsPathCostCheckedChanged(object sender, EventArgs e)
        {
            // When automatic cost is on, the manual value can't be edited, though Save still
            // writes it.
            portsPathCostNud.Enabled = !autoPortsPathCost.Checked;
        }

        #endregion

        /// <summary>
        /// The loop-protection label and combo stay visible. Only the RSTP rows below them follow
        /// the selection.
        /// </summary>
        private void OnLoopProtectionSelectionChanged(object sender, EventArgs e)
        {
            var value = _controlConfig.GetComboBoxValue(loopProtectionCombo);
            var visible = value != null && value == RstpLoopVal;

            helloTimeLabel.Visible = visible;
            bridgePriorityLabel.Visible = visible;
            forwardDelayLabel.Visible = visible;
            maxAgeLabel.Visible = visible;
            txHoldCountLabel.Visible = visible;
            portsPathCostLabel.Visible = visible;
            helloTimeNud.Visible = visible;
            bridgePriorityCombo.Visible = visible;
            forwardDelayNud.Visible = visible;
            maxAgeNud.Visible = visible;
            txHoldCountNud.Visible = visible;
            portsPathCostNud.Visible = visible;
            autoPortsPathCost.Visible = visible;

            // The error check depends on the same combo value, so a selection that hides the RSTP
            // rows also clears any error.
            HasMaxAgeAndForwardDelayError();
        }

        /// <summary>
        /// Only reads the two cluster parameters; the enabling and visibility decisions are made by
        /// the caller. bool.Parse throws on values other than true/false text.
        /// </summary>
        private void LoadModeControls(IConnector connector)
        {
            var clusterParameter = ParameterHelper.GetConnectorParameter(ParameterId.EnableCluster, connector);
            var clusterRedundancyParameter = ParameterHelper.GetConnectorParameter(ParameterId.EnableClusterRedundancy, connector);
            
            if (clusterParameter != null && clusterRedundancyParameter != null)
            {
                nicTeamingRadioButton.Checked = bool.Parse(clusterParameter.Value);
                switchRadioButton.Checked = bool.Parse(clusterRedundancyParameter.Value);
            }
            else
            {
                nicTeamingCheckBox.Text = Strings.Eth0AdvancedSettingsForm_EnableRedundancy;
                // Without EnableCluster the checkbox is disabled and keeps its current state.
                nicTeamingCheckBox.Enabled = clusterParameter != null;
                if (clusterParameter != null)
                {
                    nicTeamingCheckBox.Checked = bool.Parse(clusterParameter.Value);
                }
            }
        }

        /// <summary>
        /// Wired in InitializeComponent to maxAgeNud and forwardDelayNud only, the two values the
        /// check compares.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            HasMaxAgeAndForwardDelayError();
        }

        /// <summary>
        /// Flags an error only in switch mode with the RSTP rows shown, when max age exceeds twice
        /// (forward delay minus 1). For example, forward delay 15 gives a limit of 28, so max age
        /// 20 passes and 30 fails. Forward delay 1 gives a limit of 0, so any positive max age
        /// fails. Returns true after disabling OK; otherwise it clears the error and enables OK
        /// unless the form is read-only.
        /// </summary>
        private bool HasMaxAgeAndForwardDelayError()
        {
            var value = _controlConfig.GetComboBoxValue(loopProtectionCombo);
            var visible = value != null && value == RstpLoopVal;

            if (switchRadioButton.Checked && visible && maxAgeNud.Value > 2 * (forwardDelayNud.Value - 1))
            {
                // Clear first so only one error is ever shown.
                errorProvider.Clear();
                errorProvider.SetError(maxAgeNud, Strings.Eth0AdvancedSettingsForm_RstpMaxAgeForwardDelayErrorMsg);
                okButton.Enabled = false;
                return true;
            }

            errorProvider.Clear();
            okButton.Enabled = !isReadOnly;
            return false;
        }

        /// <summary>
        /// Disposing components also disposes the tool tip and error provider created with it.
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
        /// Builds the layout: mode on row 0, redundancy 1, switch 2, switchover 3 and buttons 4.
        /// Text and sizes come from resources. OK and Cancel are the form's accept and cancel
        /// buttons and close it with their DialogResult. The ValueChanged handlers for max age and
        /// forward delay are attached here, not in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Eth0AdvancedSettingsForm));
            this.mainLayout = new TableLayoutPanel();
            this.switchGroup = new GroupBox();
            this.switchLayout = new TableLayoutPanel();
            this.bridgePriorityCombo = new ComboBox();
            this.autoPortsPathCost = new CheckBox();
            this.portsPathCostNud = new NumericUpDownExtended();
            this.portsPathCostLabel = new Label();
            this.txHoldCountNud = new NumericUpDownExtended();
            this.txHoldCountLabel = new Label();
            this.forwardDelayNud = new NumericUpDownExtended();
            this.forwardDelayLabel = new Label();
            this.helloTimeNud = new NumericUpDownExtended();
            this.helloTimeLabel = new Label();
            this.maxAgeNud = new NumericUpDownExtended();
            this.maxAgeLabel = new Label();
            this.bridgePriorityLabel = new Label();
            this.loopProtectionLabel = new Label();
            this.loopProtectionCombo = new ComboBox();
            this.switchoverOnFailureGroupBox = new GroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.SwitchoverOnFailureCB = new CheckBox();
            this.modeGroup = new GroupBox();
            this.modeLayout = new FlowLayoutPanel();
            this.normalRadioButton = new RadioButton();
            this.nicTeamingRadioButton = new RadioButton();
            this.switchRadioButton = new RadioButton();
            this.nicTeamingCheckBox = new CheckBox();
            this.buttonLayout = new FlowLayoutPanel();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.redundancyGrp = new GroupBox();
            this.redundancyLayout = new TableLayoutPanel();
            this.periodTestLabel = new Label();
            this.retriesTestLabel = new Label();
            this.switchingLabel = new Label();
            this.periodTestNud = new NumericUpDownExtended();
            this.retriesTestNud = new NumericUpDownExtended();
            this.switchingNud = new NumericUpDownExtended();
            this.toolTip = new ToolTip(this.components);
            this.errorProvider = new ErrorProvider(this.components);
            this.mainLayout.SuspendLayout();
            this.switchGroup.SuspendLayout();
            this.switchLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.portsPathCostNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.txHoldCountNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.forwardDelayNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.helloTimeNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.maxAgeNud).BeginInit();
            this.switchoverOnFailureGroupBox.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.modeGroup.SuspendLayout();
            this.modeLayout.SuspendLayout();
            this.buttonLayout.SuspendLayout();
            this.redundancyGrp.SuspendLayout();
            this.redundancyLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.periodTestNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.retriesTestNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.switchingNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.switchGroup, 0, 2);
            this.mainLayout.Controls.Add(this.switchoverOnFailureGroupBox, 0, 3);
            this.mainLayout.Controls.Add(this.modeGroup, 0, 0);
            this.mainLayout.Controls.Add(this.buttonLayout, 0, 4);
            this.mainLayout.Controls.Add(this.redundancyGrp, 0, 1);
            this.mainLayout.Name = "mainLayout";
            // 
            // switchGroup
            // 
            resources.ApplyResources(this.switchGroup, "switchGroup");
            this.switchGroup.Controls.Add(this.switchLayout);
            this.switchGroup.Name = "switchGroup";
            this.switchGroup.TabStop = false;
            // 
            // switchLayout
            // 
            resources.ApplyResources(this.switchLayout, "switchLayout");
            this.switchLayout.Controls.Add(this.bridgePriorityCombo, 1, 1);
            this.switchLayout.Controls.Add(this.autoPortsPathCost, 1, 7);
            this.switchLayout.Controls.Add(this.portsPathCostNud, 1, 6);
            this.switchLayout.Controls.Add(this.portsPathCostLabel, 0, 6);
            this.switchLayout.Controls.Add(this.txHoldCountNud, 1, 5);
            this.switchLayout.Controls.Add(this.txHoldCountLabel, 0, 5);
            this.switchLayout.Controls.Add(this.forwardDelayNud, 1, 4);
            this.switchLayout.Controls.Add(this.forwardDelayLabel, 0, 4);
            this.switchLayout.Controls.Add(this.helloTimeNud, 1, 3);
            this.switchLayout.Controls.Add(this.helloTimeLabel, 0, 3);
            this.switchLayout.Controls.Add(this.maxAgeNud, 1, 2);
            this.switchLayout.Controls.Add(this.maxAgeLabel, 0, 2);
            this.switchLayout.Controls.Add(this.bridgePriorityLabel, 0, 1);
            this.switchLayout.Controls.Add(this.loopProtectionLabel, 0, 0);
            this.switchLayout.Controls.Add(this.loopProtectionCombo, 1, 0);
            this.switchLayout.Name = "switchLayout";
            // 
            // bridgePriorityCombo
            // 
            resources.ApplyResources(this.bridgePriorityCombo, "bridgePriorityCombo");
            this.bridgePriorityCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.bridgePriorityCombo.FormattingEnabled = true;
            this.bridgePriorityCombo.Name = "bridgePriorityCombo";
            // 
            // autoPortsPathCost
            // 
            resources.ApplyResources(this.autoPortsPathCost, "autoPortsPathCost");
            this.autoPortsPathCost.Name = "autoPortsPathCost";
            this.autoPortsPathCost.UseVisualStyleBackColor = true;
            // 
            // portsPathCostNud
            // 
            resources.ApplyResources(this.portsPathCostNud, "portsPathCostNud");
            this.portsPathCostNud.Name = "portsPathCostNud";
            // 
            // portsPathCostLabel
            // 
            resources.ApplyResources(this.portsPathCostLabel, "portsPathCostLabel");
            this.portsPathCostLabel.Name = "portsPathCostLabel";
            // 
            // txHoldCountNud
            // 
            resources.ApplyResources(this.txHoldCountNud, "txHoldCountNud");
            this.txHoldCountNud.Name = "txHoldCountNud";
            // 
            // txHoldCountLabel
            // 
            resources.ApplyResources(this.txHoldCountLabel, "txHoldCountLabel");
            this.txHoldCountLabel.Name = "txHoldCountLabel";
            // 
            // forwardDelayNud
            // 
            resources.ApplyResources(this.forwardDelayNud, "forwardDelayNud");
            this.forwardDelayNud.Name = "forwardDelayNud";
            this.forwardDelayNud.ValueChanged += new EventHandler(this.OnValueChanged);
            // 
            // forwardDelayLabel
            // 
            resources.ApplyResources(this.forwardDelayLabel, "forwardDelayLabel");
            this.forwardDelayLabel.Name = "forwardDelayLabel";
            // 
            // helloTimeNud
            // 
            resources.ApplyResources(this.helloTimeNud, "helloTimeNud");
            this.helloTimeNud.Name = "helloTimeNud";
            // 
            // helloTimeLabel
            // 
            resources.ApplyResources(this.helloTimeLabel, "helloTimeLabel");
            this.helloTimeLabel.Name = "helloTimeLabel";
            // 
            // maxAgeNud
            // 
            resources.ApplyResources(this.maxAgeNud, "maxAgeNud");
            this.maxAgeNud.Name = "maxAgeNud";
            this.maxAgeNud.ValueChanged += new EventHandler(this.OnValueChanged);
            // 
            // maxAgeLabel
            // 
            resources.ApplyResources(this.maxAgeLabel, "maxAgeLabel");
            this.maxAgeLabel.Name = "maxAgeLabel";
            // 
            // bridgePriorityLabel
            // 
            resources.ApplyResources(this.bridgePriorityLabel, "bridgePriorityLabel");
            this.bridgePriorityLabel.Name = "bridgePriorityLabel";
            // 
            // loopProtectionLabel
            // 
            resources.ApplyResources(this.loopProtectionLabel, "loopProtectionLabel");
            this.loopProtectionLabel.Name = "loopProtectionLabel";
            // 
            // loopProtectionCombo
            // 
            resources.ApplyResources(this.loopProtectionCombo, "loopProtectionCombo");
            this.loopProtectionCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.loopProtectionCombo.FormattingEnabled = true;
            this.loopProtectionCombo.Name = "loopProtectionCombo";
            // 
            // switchoverOnFailureGroupBox
            // 
            resources.ApplyResources(this.switchoverOnFailureGroupBox, "switchoverOnFailureGroupBox");
            this.switchoverOnFailureGroupBox.Controls.Add(this.flowLayoutPanel1);
            this.switchoverOnFailureGroupBox.Name = "switchoverOnFailureGroupBox";
            this.switchoverOnFailureGroupBox.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.SwitchoverOnFailureCB);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // SwitchoverOnFailureCB
            // 
            resources.ApplyResources(this.SwitchoverOnFailureCB, "SwitchoverOnFailureCB");
            this.SwitchoverOnFailureCB.Name = "SwitchoverOnFailureCB";
            this.SwitchoverOnFailureCB.UseVisualStyleBackColor = true;
            // 
            // modeGroup
            // 
            resources.ApplyResources(this.modeGroup, "modeGroup");
            this.modeGroup.Controls.Add(this.modeLayout);
            this.modeGroup.Name = "modeGroup";
            this.modeGroup.TabStop = false;
            // 
            // modeLayout
            // 
            resources.ApplyResources(this.modeLayout, "modeLayout");
            this.modeLayout.Controls.Add(this.normalRadioButton);
            this.modeLayout.Controls.Add(this.nicTeamingRadioButton);
            this.modeLayout.Controls.Add(this.switchRadioButton);
            this.modeLayout.Controls.Add(this.nicTeamingCheckBox);
            this.modeLayout.Name = "modeLayout";
            // 
            // normalRadioButton
            // 
            resources.ApplyResources(this.normalRadioButton, "normalRadioButton");
            this.normalRadioButton.Checked = true;
            this.normalRadioButton.Name = "normalRadioButton";
            this.normalRadioButton.TabStop = true;
            this.normalRadioButton.UseVisualStyleBackColor = true;
            // 
            // nicTeamingRadioButton
            // 
            resources.ApplyResources(this.nicTeamingRadioButton, "nicTeamingRadioButton");
            this.nicTeamingRadioButton.Name = "nicTeamingRadioButton";
            this.nicTeamingRadioButton.UseVisualStyleBackColor = true;
            // 
            // switchRadioButton
            // 
            resources.ApplyResources(this.switchRadioButton, "switchRadioButton");
            this.switchRadioButton.Name = "switchRadioButton";
            this.switchRadioButton.UseVisualStyleBackColor = true;
            // 
            // nicTeamingCheckBox
            // 
            resources.ApplyResources(this.nicTeamingCheckBox, "nicTeamingCheckBox");
            this.nicTeamingCheckBox.Name = "nicTeamingCheckBox";
            this.nicTeamingCheckBox.UseVisualStyleBackColor = true;
            // 
            // buttonLayout
            // 
            resources.ApplyResources(this.buttonLayout, "buttonLayout");
            this.buttonLayout.Controls.Add(this.cancelButton);
            this.buttonLayout.Controls.Add(this.okButton);
            this.buttonLayout.Name = "buttonLayout";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // redundancyGrp
            // 
            resources.ApplyResources(this.redundancyGrp, "redundancyGrp");
            this.redundancyGrp.Controls.Add(this.redundancyLayout);
            this.redundancyGrp.Name = "redundancyGrp";
            this.redundancyGrp.TabStop = false;
            // 
            // redundancyLayout
            // 
            resources.ApplyResources(this.redundancyLayout, "redundancyLayout");
            this.redundancyLayout.Controls.Add(this.periodTestLabel, 0, 1);
            this.redundancyLayout.Controls.Add(this.retriesTestLabel, 0, 2);
            this.redundancyLayout.Controls.Add(this.switchingLabel, 0, 3);
            this.redundancyLayout.Controls.Add(this.periodTestNud, 1, 1);
            this.redundancyLayout.Controls.Add(this.retriesTestNud, 1, 2);
            this.redundancyLayout.Controls.Add(this.switchingNud, 1, 3);
            this.redundancyLayout.Name = "redundancyLayout";
            // 
            // periodTestLabel
            // 
            resources.ApplyResources(this.periodTestLabel, "periodTestLabel");
            this.periodTestLabel.Name = "periodTestLabel";
            // 
            // retriesTestLabel
            // 
            resources.ApplyResources(this.retriesTestLabel, "retriesTestLabel");
            this.retriesTestLabel.Name = "retriesTestLabel";
            // 
            // switchingLabel
            // 
            resources.ApplyResources(this.switchingLabel, "switchingLabel");
            this.switchingLabel.Name = "switchingLabel";
            // 
            // periodTestNud
            // 
            resources.ApplyResources(this.periodTestNud, "periodTestNud");
            this.periodTestNud.Name = "periodTestNud";
            // 
            // retriesTestNud
            // 
            resources.ApplyResources(this.retriesTestNud, "retriesTestNud");
            this.retriesTestNud.Name = "retriesTestNud";
            // 
            // switchingNud
            // 
            resources.ApplyResources(this.switchingNud, "switchingNud");
            this.switchingNud.Name = "switchingNud";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // Eth0AdvancedSettingsForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Eth0AdvancedSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.switchGroup.ResumeLayout(false);
            this.switchGroup.PerformLayout();
            this.switchLayout.ResumeLayout(false);
            this.switchLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.portsPathCostNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.txHoldCountNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.forwardDelayNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.helloTimeNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.maxAgeNud).EndInit();
            this.switchoverOnFailureGroupBox.ResumeLayout(false);
            this.switchoverOnFailureGroupBox.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.modeGroup.ResumeLayout(false);
            this.modeGroup.PerformLayout();
            this.modeLayout.ResumeLayout(false);
            this.modeLayout.PerformLayout();
            this.buttonLayout.ResumeLayout(false);
            this.buttonLayout.PerformLayout();
            this.redundancyGrp.ResumeLayout(false);
            this.redundancyGrp.PerformLayout();
            this.redundancyLayout.ResumeLayout(false);
            this.redundancyLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.periodTestNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.retriesTestNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.switchingNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
