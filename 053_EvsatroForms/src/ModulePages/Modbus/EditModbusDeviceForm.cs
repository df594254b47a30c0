/*
 * A dialog for editing one Modbus device connector's settings. Reload copies the connector's
 * parameters into the controls, and Save writes the control values back to the same connector.
 * Both pick their fields with the same switch on the device identification id. The form does not
 * judge the instance name or format the disabling-mapping range label itself: it raises events for
 * its owner and reacts to the answers. The expected order is construct, Reload, show, then Save
 * after OK. The public properties expose the control values as invariant-culture strings.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using _3S.ElreVia.DeviceObject;
using CodeBase.Helper;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.BaseForms;
using Evsatro.Forms.Util;
using Evsatro.Resources;
using Evsatro.Utilities;

#endregion Using Directives
namespace Evsatro.Forms.ModulePages.Modbus
{
    public partial class EditModbusDeviceForm : Form
    {
        /// <summary>
        /// Signature shared by both instance-name checks; the form treats a true result as the name
        /// passing that check.
        /// </summary>
        public delegate bool CallValidateInstanceName(string deviceName);

        /// <summary>
        /// Formatted with the invariant culture, so the string handed to the parameter never
        /// carries the current UI culture's number format.
        /// </summary>
        public string TcpPortValue
        {
            get { return tcpPort.Value.ToString(CultureInfo.InvariantCulture); }
        }

        public string DisablingMappingsValue
        {
            get { return disablingMapping.Value.ToString(CultureInfo.InvariantCulture); }
        }

        public string ModbusAddressValue
        {
            get { return destModbusAddress.Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Not the raw box text; the text is converted through ParameterHelper.FromIPAddress before
        /// it is returned or saved.
        /// </summary>
        public string IPAddressValue
        {
            get { return ParameterHelper.FromIPAddress(destIPAddress.Text); }
        }

        public string CommunicationTimeout
        {
            get { return commTimeout.Value.ToString(CultureInfo.InvariantCulture); }
        }

        public string CommunicationRetries
        {
            get { return commRetries.Value.ToString(CultureInfo.InvariantCulture); }
        }

        public string DeviceName
        {
            // Returned as typed. InstanceName_TextChanged only enables or disables OK and never
            // alters the text.
            get { return instanceName.Text; }
        }

        /// <summary>
        /// Passed to SetNumericUpDown together with the disabling-mapping parameter in Reload.
        /// </summary>
        private int _numMappings;
        /// <summary>
        /// Parameter indexes given to GetConnectorParameter. Reload and Save use the same
        /// constants, so a field is written back to the index it was read from.
        /// </summary>
        private const int ParameterDestAddr = 0;
        private const int ParameterCommTimeout = 1;
        private const int ParameterDestIp = 3;
        private const int ParameterCommRetries = 3;
        private const int ParameterTcpPort = 4;

        /// <summary>
        /// InitializeComponent must run first, because every following line touches
        /// designer-created controls. The title puts the device name into a localized format
        /// string.
        /// </summary>
        public EditModbusDeviceForm(string modbusDeviceName, int numMappings)
        {
            this.InitializeComponent();

            Text = string.Format(
                CultureInfo.InvariantCulture,
                Strings.EditModbusDeviceForm_Title,
                modbusDeviceName);

            Padding = DefaultFormOptions.UserControlPadding;

            advancedButton.Text = Strings.ModbusPageControl_ButtonAdvaned;

            this._numMappings = numMappings;

            // Sizes the third layout column to the error icon's width, leaving room for the icon
            // beside the inputs.
            this.deviceParams0Layout.ColumnStyles[2].Width = errorInstanceName.Icon.Width;
            Icon = ProductOEMCustomization.FormIcon;

            // Attached here rather than in the designer; the IP is revalidated on every change of
            // the box.
            destIPAddress.ValueChanged += ValidateDestIPAddress;
        }

        /// <summary>
        /// Raised when the Advanced button is clicked; the form does nothing further with the click
        /// itself.
        /// </summary>
        public event EventHandler AdvancedButtonClick;
        /// <summary>
        /// Both this and CheckUniqueInstanceName need a subscriber before any name validation runs.
        /// </summary>
        public event CallValidateInstanceName ValidateInstanceName;
        public event CallValidateInstanceName CheckUniqueInstanceName;
        /// <summary>
        /// Lets the owner supply the text of the disabling-mapping range label.
        /// </summary>
        public event EventHandler<EditMappingFormLabelFormatEventArgs> RequestFormattedLabelText;

        public void Reload(IConnector connector)
        {
            // Every SetNumericUpDown and SetIPAddress call below receives this config, which
            // carries the form's tooltip.
            ControlConfig ctrlCfg = new ControlConfig(toolTip) { IsForceToVisible = true };

            // Hides every device-specific field first, so only the fields the matching case sets
            // up end up visible.
            labelDestModbusAddress.Visible = false;
            destModbusAddress.Visible = false;
            destIPAddress.Visible = false;
            labelDestIPAddress.Visible = false;
            destIPAddress.Visible = false;
            labelTcpPort.Visible = false;
            tcpPort.Visible = false;
            commTimeoutLabel.Visible = false;
            commTimeout.Visible = false;
            commRetriesLabel.Visible = false;
            commRetries.Visible = false;

            // Assigning Text raises TextChanged, so the name is validated at once when both name
            // handlers are subscribed.
            instanceName.Text = connector.GetDeviceObject().MetaObject.Name;

            IParameter6 disableParam = ParameterHelper.GetConnectorParameter(
                2,
                connector);
            ctrlCfg.SetNumericUpDown(
                labelDisablingMapping,
                disablingMapping,
                disableParam,
                _numMappings);

            // display correct range of disable mappings
            OnDisableMappingsChange(this, EventArgs.Empty);

            // param handling according to connector identifier
            string moduleIdentifier = connector.GetDeviceObject().DeviceIdentification.Id;
            // For 1026 F002, the form shows the IP address and TCP port and shows the Advanced
            // button. For 1026 F004, it shows the destination address, timeout and retries and
            // hides the button. Any other id throws, but only after the name and disabling mapping
            // have already been loaded.
            switch (moduleIdentifier)
            {
                case "1026 F002":
                    {
                        IParameter6 paramIpAddress = 
                            ParameterHelper.GetConnectorParameter(
                                ParameterDestIp,
                                connector);

                        IParameter6 paramTcpPort = 
                            ParameterHelper.GetConnectorParameter(
                                ParameterTcpPort,
                                connector);

                        ctrlCfg.SetIPAddress(labelDestIPAddress, destIPAddress, paramIpAddress);

                        ctrlCfg.SetNumericUpDown(labelTcpPort, tcpPort, paramTcpPort);

                        advancedButton.Visible = true;

                        break;
                    }

                case "1026 F004":
                    {
                        IParameter6 paramDestAddress = 
                            ParameterHelper.GetConnectorParameter(
                                ParameterDestAddr,
                                connector);

                        IParameter6 paramCommTimeout = 
                            ParameterHelper.GetConnectorParameter(
                                ParameterCommTimeout,
                                connector);

                        IParameter6 paramCommRetries = 
                            ParameterHelper.GetConnectorParameter(
                                ParameterCommRetries,
                                connector);

                        ctrlCfg.SetNumericUpDown(labelDestModbusAddress, destModbusAddress, paramDestAddress);

                        ctrlCfg.SetNumericUpDown(commTimeoutLabel, commTimeout, paramCommTimeout);

                        ctrlCfg.SetNumericUpDown(commRetriesLabel, commRetries, paramCommRetries);

                        advancedButton.Visible = false;

                        break;
                    }

                default:
                    throw new ArgumentException("Invalid device id: " + moduleIdentifier, nameof(connector));
            }
        }

        /// <summary>
        /// Stores the disabling-mapping count in two places: as the value of parameter 10, and as
        /// the IEC output address of parameter 2's I/O mapping. It then writes the device-specific
        /// fields through the same id switch as Reload.
        /// </summary>
        public void Save(IConnector connector)
        {
            IParameter6 disableParam = 
                ParameterHelper.GetConnectorParameter(
                    10,
                    connector);
            disableParam.Value = disablingMapping.Value.ToString(CultureInfo.InvariantCulture);

            IParameter8 disablingMappingAddress = ParameterHelper.GetConnectorParameter(2, connector);
            // Automatic addressing is switched off together with the explicit IEC address written
            // on the next line.
            disablingMappingAddress.IoMapping.AutomaticIecAddress = false;
            // For example, a disabling mapping value of 5 gives the address "%QD5".
            disablingMappingAddress.IoMapping.IecAddress = string.Format(CultureInfo.InvariantCulture, "%QD{0}", disablingMapping.Value);

            // param handling according to connector identifier
            string moduleIdentifier = connector.GetDeviceObject().DeviceIdentification.Id;

            // Any other id throws, but only after the disabling-mapping parameter and its address
            // have already been changed.
            switch (moduleIdentifier)
            {
                case "1026 F002":
                    {
                        IParameter6 paramIpAddress = ParameterHelper.GetConnectorParameter(
                            ParameterDestIp,
                            connector);

                        IParameter8 paramTcpPort = ParameterHelper.GetConnectorParameter(
                            ParameterTcpPort,
                            connector);

                        // Uses the public properties, so the stored strings are the same ones
                        // callers read from the form.
                        paramIpAddress.Value = IPAddressValue;
                        paramTcpPort.Value = TcpPortValue;

                        break;
                    }

                case "1026 F004":

                    IParameter6 paramDestAddress = ParameterHelper.GetConnectorParameter(
                            ParameterDestAddr,
                            connector);

                        IParameter6 paramCommTimeout = ParameterHelper.GetConnectorParameter(
                            ParameterCommTimeout,
                            connector);

                        IParameter8 paramCommRetries = ParameterHelper.GetConnectorParameter(
                            ParameterCommRetries,
                            connector);

                        // Formatted inline the same way ModbusAddressValue formats it.
                        paramDestAddress.Value = destModbusAddress.Value.ToString(CultureInfo.InvariantCulture);
                        paramCommTimeout.Value = CommunicationTimeout;
                        paramCommRetries.Value = CommunicationRetries;

                        break;

                default:
                    throw new ArgumentException("Invalid device id: " + moduleIdentifier, nameof(connector));
            }
        }

        /// <summary>
        /// Only the OK button is disabled; the fields stay editable and Cancel still closes the
        /// dialog.
        /// </summary>
        public void SetReadOnlyForm()
        {
            okButton.Enabled = false;
        }

        /// <summary>
        /// Passes the disabling-mapping control as State, under the key "DisablingMapping", and
        /// shows whatever text the subscriber returns. With no subscriber the label keeps its
        /// current text. Runs from Reload and on every value change.
        /// </summary>
        private void OnDisableMappingsChange(object sender, EventArgs e)
        {
            if (RequestFormattedLabelText != null)
            {
                EditMappingFormLabelFormatEventArgs args =
                    new EditMappingFormLabelFormatEventArgs("DisablingMapping");

                args.State = this.disablingMapping;

                RequestFormattedLabelText(this, args);

                labelDisablingMappingRange.Text = args.Text;
            }
        }

        /// <summary>
        /// CausesValidation is off for this button, so clicking it does not first validate the
        /// focused control. With no subscriber the click does nothing.
        /// </summary>
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            if (AdvancedButtonClick != null)
            {
                AdvancedButtonClick(this, e);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "TODO: Fix and remove this when possible.")]
        private void InstanceName_TextChanged(object sender, EventArgs e)
        {
            // Any exception in the checks below disables OK and shows a generic error next to the
            // box.
            try
            {
                // If either check has no subscriber, nothing is validated and OK keeps its current
                // state.
                if (ValidateInstanceName != null &&
                    CheckUniqueInstanceName != null)
                {
                    TextBox toBeFilteredControl = (TextBox)sender;

                    bool ret = ValidateInstanceName(toBeFilteredControl.Text);
                    bool uniqueName = CheckUniqueInstanceName(toBeFilteredControl.Text);

                    // When the box already shows an error, it is first widened by the icon width.
                    // For example, with a 16-pixel icon, a 200-pixel box becomes 216. A valid name
                    // then docks it to fill the cell; an invalid one shrinks it back to 200.
                    toBeFilteredControl.Width = errorInstanceName.GetError(toBeFilteredControl).Length > 0
                        ? toBeFilteredControl.Width + errorInstanceName.Icon.Width
                        : toBeFilteredControl.Width;

                    // Only a name that passes both checks enables OK and clears the error.
                    if (ret && uniqueName)
                    {
                        okButton.Enabled = true;
                        errorInstanceName.SetError(toBeFilteredControl, string.Empty);
                        toBeFilteredControl.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        // Dock must be None for the width change below to take effect. The message
                        // depends on which check failed: a true ret means the name is valid but
                        // not unique.
                        okButton.Enabled = false;
                        toBeFilteredControl.Dock = DockStyle.None;
                        toBeFilteredControl.Width -= errorInstanceName.Icon.Width;
                        errorInstanceName.SetError(
                            toBeFilteredControl,
                            ret
                                ? Strings.EditModbusDeviceForm_NotUniqueDeviceName
                                : Strings.EditModbusDeviceForm_InvalidDeviceName);
                    }
                }
            }
            catch (Exception)
            {
                // sender is cast to Control here, so the error attaches to the box that raised the
                // event.
                this.okButton.Enabled = false;
                this.errorInstanceName.SetError(
                    (Control)sender,
                    string.Format(CultureInfo.InvariantCulture, Strings.EditMappingtData_IECError));
            }
        }

        private void ValidateDestIPAddress(object sender, EventArgs e)
        {
            // The label's text is passed along as labelName to the IP check helper.
            ValidateIpAddress((iptb.IPTextBox)sender, labelDestIPAddress.Text);
        }

        /// <summary>
        /// Reports IP errors through the same ErrorProvider used for the instance name, placing the
        /// icon next to the IP box. An empty string clears it.
        /// </summary>
        private bool ValidateIpAddress(iptb.IPTextBox iptb, string labelName)
        {
            IPAddress ipAddress = null;
            ErrorMessage ipConversionError = null;
            // The helper fills ipAddress and ipConversionError through ref; on failure, the short
            // message of that error is shown.
            if (!NetworkHelper.CheckValidIPAddress(iptb.Text, labelName, ref ipAddress, ref ipConversionError))
            {
                errorInstanceName.SetError(iptb, ipConversionError.ShortMessage);
                return false;
            }
            
            errorInstanceName.SetError(iptb, string.Empty);
            return true;
        }
    }
}
