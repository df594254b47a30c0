/*
 * Shows and edits the advanced settings of a Modbus connector in a modal dialog. Reload reads the
 * device identification id from the connector, hides every row, then configures only the rows that
 * id uses. Save writes the edited values back to the same connector parameters, switching on the
 * same ids. The two switches must stay in step: Save reads the controls exactly as Reload left
 * them. Any id outside the four handled ones makes either method throw ArgumentException.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.DeviceObject;
using Evsatro.Forms.Util;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using CodeObject;
using Evsatro.Devices.Configurations;
using System.Globalization;

namespace Evsatro.Forms.ModulePages.Modbus
{
    public partial class ModbusAdvancedSettingsForm : Form
    {
        /// <summary>
        /// Ids passed to ParameterHelper.GetConnectorParameter to find each setting on the
        /// connector; Reload and Save use the same id for a setting, so changing one here changes
        /// both.
        /// </summary>
        private const long ParameterTaskCycle = 1L;
        private const long ParameterConnectionInactivity = 6L;
        private const long ParameterDelayBeforeSendResp = 4L;
        private const long ParameterMinInterframeSilense = 5L;
        private const long ParameterNoBindToNet = 7L;

        public ModbusAdvancedSettingsForm()
        {
            InitializeComponent();

            // Starts with every optional row hidden, so a row only shows once Reload has
            // configured it for the current device.
            TurnAllControlsInvisibles();

            Icon = ProductOEMCustomization.FormIcon;
        }

        /// <summary>
        /// Call this before showing the dialog; it fills and reveals the rows for the connector's
        /// device, and throws for an unknown device id before any row is revealed.
        /// </summary>
        public void Reload(IConnector connector)
        {
            TurnAllControlsInvisibles();
            // Rows are passed to this ControlConfig built with IsForceToVisible, which Reload
            // relies on to bring back each row it configures.
            ControlConfig controlConfig = new ControlConfig(toolTip) {IsForceToVisible = true};

            // Fetched before the switch and fetched again inside several cases and after the
            // switch; each fetch uses the same id.
            IParameter taskCycleParameter = ParameterHelper.GetConnectorParameter(ParameterTaskCycle, connector);

            IDeviceObject deviceObject = connector.GetDeviceObject();
            
            switch (deviceObject.DeviceIdentification.Id)
            {
                // Only this id falls out of the switch with break, so only it reaches the binding
                // checkbox and the connection-inactivity and task-cycle rows below; every other
                // case returns or throws first.
                case "1026 F001":
                    break;

                case "1026 F003":
                    IParameter delayBeforeSendRespParameter = ParameterHelper.GetConnectorParameter(ParameterDelayBeforeSendResp, connector);
                    IParameter minInterframeSilenseParameter = ParameterHelper.GetConnectorParameter(ParameterMinInterframeSilense, connector);
                    taskCycleParameter = ParameterHelper.GetConnectorParameter(ParameterTaskCycle, connector);

                    controlConfig.SetNumericUpDown(delayBeforeSendRespLabel, delayBeforeSendRespNud, delayBeforeSendRespParameter);
                    controlConfig.SetNumericUpDown(minInterframeSilenseLabel, minInterframeSilenseNud, minInterframeSilenseParameter);
                    controlConfig.SetNumericUpDown(taskCycleLabel, taskCycleNud, taskCycleParameter);
                    // Returning here leaves the connection-inactivity row and the binding checkbox
                    // hidden for this device.
                    return;

                case "1026 F002":
                    taskCycleParameter = ParameterHelper.GetConnectorParameter(ParameterTaskCycle, connector);

                    controlConfig.SetNumericUpDown(taskCycleLabel, taskCycleNud, taskCycleParameter);
                    return;

                // Only the delay and interframe rows are configured for this id, so the task-cycle
                // row stays hidden, matching Save, which does not write task cycle for it.
                case "1026 F004":
                    delayBeforeSendRespParameter = ParameterHelper.GetConnectorParameter(ParameterDelayBeforeSendResp, connector);
                    minInterframeSilenseParameter = ParameterHelper.GetConnectorParameter(ParameterMinInterframeSilense, connector);
                    taskCycleParameter = ParameterHelper.GetConnectorParameter(ParameterTaskCycle, connector);

                    controlConfig.SetNumericUpDown(delayBeforeSendRespLabel, delayBeforeSendRespNud, delayBeforeSendRespParameter);
                    controlConfig.SetNumericUpDown(minInterframeSilenseLabel, minInterframeSilenseNud, minInterframeSilenseParameter);
                    return;

                default:
                    // Thrown after the rows were hidden, so the form is left with no settings rows
                    // visible.
                    throw new ArgumentException("Invalid device. It must be MODBUS device.", nameof(connector));
            }


            // returns true if device supports ModbusBinding
            if (AP.Deps.ModbusBindingControlProvider.IsModbusBindingControlAcceptedByDevice(Stubber.ToStub(deviceObject)))
            {
                var dontBindToNet = ParameterHelper.GetConnectorParameter(ParameterNoBindToNet, connector);
                allowCommunicationThroughInterfaces.Visible = true;
                allowCommunicationThroughInterfaces.Text = dontBindToNet.Description;
                // Boolean.Parse accepts "True" or "False" in any letter case and throws
                // FormatException for any other text.
                allowCommunicationThroughInterfaces.Checked = Boolean.Parse(dontBindToNet.Value);
            }

            IParameter connectionInactivityParameter = ParameterHelper.GetConnectorParameter(ParameterConnectionInactivity, connector);
            taskCycleParameter = ParameterHelper.GetConnectorParameter(ParameterTaskCycle, connector);

            controlConfig.SetNumericUpDown(connectionInnativityTimeoutLabel, connectionInativityTimeoutNud, connectionInactivityParameter);
            controlConfig.SetNumericUpDown(taskCycleLabel, taskCycleNud, taskCycleParameter);
        }

        /// <summary>
        /// Mirrors Reload: for each device id it writes back only the parameters whose rows Reload
        /// showed.
        /// </summary>
        public void Save(IConnector connector)
        {
            IParameter taskCycleParameter = ParameterHelper.GetConnectorParameter(ParameterTaskCycle, connector);

            switch (connector.GetDeviceObject().DeviceIdentification.Id)
            {
                case "1026 F001":
                    IDataElement connectionInactivityParameter = ParameterHelper.GetConnectorParameter(ParameterConnectionInactivity, connector);
                    // Invariant culture keeps the decimal point fixed whatever the user's locale,
                    // so 12.5 is stored as "12.5" and never as "12,5".
                    connectionInactivityParameter.Value = connectionInativityTimeoutNud.Value.ToString(CultureInfo.InvariantCulture);
                    if (AP.Deps.ModbusBindingControlProvider.IsModbusBindingControlAcceptedByDevice(Stubber.ToStub(connector.GetDeviceObject())))
                    {
                        IDataElement dontBindToNet = ParameterHelper.GetConnectorParameter(ParameterNoBindToNet, connector);
                        // A bool formats as "True" or "False", which Boolean.Parse in Reload reads
                        // back unchanged.
                        dontBindToNet.Value = allowCommunicationThroughInterfaces.Checked.ToString(CultureInfo.InvariantCulture);
                    }
                    taskCycleParameter.Value = taskCycleNud.Value.ToString(CultureInfo.InvariantCulture);
                    break;

                case "1026 F003":
                    IDataElement delayBeforeSendRespParameter = ParameterHelper.GetConnectorParameter(ParameterDelayBeforeSendResp, connector);
                    IDataElement minInterframeSilenseParameter = ParameterHelper.GetConnectorParameter(ParameterMinInterframeSilense, connector);
                    delayBeforeSendRespParameter.Value = delayBeforeSendRespNud.Value.ToString(CultureInfo.InvariantCulture);
                    minInterframeSilenseParameter.Value = minInterframeSilenseNud.Value.ToString(CultureInfo.InvariantCulture);
                    taskCycleParameter.Value = taskCycleNud.Value.ToString(CultureInfo.InvariantCulture);
                    break;

                case "1026 F002":
                    taskCycleParameter.Value = taskCycleNud.Value.ToString(CultureInfo.InvariantCulture);
                    break;

                case "1026 F004":
                    delayBeforeSendRespParameter = ParameterHelper.GetConnectorParameter(ParameterDelayBeforeSendResp, connector);
                    minInterframeSilenseParameter = ParameterHelper.GetConnectorParameter(ParameterMinInterframeSilense, connector);
                    delayBeforeSendRespParameter.Value = delayBeforeSendRespNud.Value.ToString(CultureInfo.InvariantCulture);
                    minInterframeSilenseParameter.Value = minInterframeSilenseNud.Value.ToString(CultureInfo.InvariantCulture);
                    break;

                default:
                    // Same guard as in Reload; an unknown id writes nothing.
                    throw new ArgumentException("Invalid device. It must be MODBUS device.", nameof(connector));
            }
        }

        /// <summary>
        /// Disables OK only; Cancel stays usable, and the rows can still be edited.
        /// </summary>
        public void SetReadOnlyForm()
        {
            okButton.Enabled = false;
        }

        /// <summary>
        /// Called by the constructor and at the start of each Reload, so reusing the form for
        /// another connector does not leave rows from the previous device showing.
        /// </summary>
        private void TurnAllControlsInvisibles()
        {
            taskCycleLabel.Visible = false;
            taskCycleNud.Visible = false;

            connectionInnativityTimeoutLabel.Visible = false;
            connectionInativityTimeoutNud.Visible = false;

            delayBeforeSendRespLabel.Visible = false;
            delayBeforeSendRespNud.Visible = false;

            minInterframeSilenseLabel.Visible = false;
            minInterframeSilenseNud.Visible = false;

            allowCommunicationThroughInterfaces.Visible = false;
        }
    }
}
