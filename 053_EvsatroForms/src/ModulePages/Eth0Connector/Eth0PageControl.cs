using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.DeviceObject;
using CodeBase.Enuns;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.BaseForms;
using Evsatro.Forms.Util;
using Evsatro.Resources;

namespace Evsatro.Forms.ModulePages.Eth0Connector
{
    /// <summary>
    /// The page of an Ethernet connector of the first Ethernet version (version 0): its IP address,
    /// subnet mask and gateway, whether it obtains its address automatically (where the connector
    /// has that parameter), and a button for the advanced settings, which the page opens in
    /// Eth0AdvancedSettingsForm. The addresses are checked as the version 0 project check checks
    /// them (EthernetHelper.ValidateEthernetData); while one fails, Save writes nothing.
    /// </summary>
    public class Eth0PageControl : UserControl
    {
        private readonly ControlConfig _controlConfig = new ControlConfig();
        private readonly TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 3, Dock = DockStyle.Top };
        private readonly CheckBox obtainIpAutomatic = new CheckBox { AutoSize = true, Name = "obtainIpAutomatic" };
        private readonly iptb.IPTextBox ipAddress = new iptb.IPTextBox { Name = "ipAddress", Width = 150 };
        private readonly iptb.IPTextBox subnetMask = new iptb.IPTextBox { Name = "subnetMask", Width = 150 };
        private readonly iptb.IPTextBox gateway = new iptb.IPTextBox { Name = "gateway", Width = 150 };
        private readonly Button advancedButton = new Button { AutoSize = true, Name = "advancedButton" };
        private readonly ErrorProvider errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private bool _isNX5000;

        public Eth0PageControl()
        {
            Padding = DefaultFormOptions.UserControlPadding;
            AddRow(null, obtainIpAutomatic);
            AddRow(Strings.Eth0PageControl_IP, ipAddress);
            AddRow(Strings.Eth0PageControl_SubnetMask, subnetMask);
            AddRow(Strings.Eth0PageControl_Gateway, gateway);
            AddRow(null, advancedButton);
            obtainIpAutomatic.Text = Strings.Eth0PageControl_ObtainIpAutomatic;
            advancedButton.Text = Strings.ModbusPageControl_ButtonAdvaned;
            Controls.Add(layout);

            obtainIpAutomatic.CheckedChanged += OnValueChanged;
            ipAddress.ValueChanged += OnValueChanged;
            subnetMask.ValueChanged += OnValueChanged;
            gateway.ValueChanged += OnValueChanged;
            advancedButton.Click += (sender, e) => AdvancedButtonClick?.Invoke(this, e);
        }

        /// <summary>
        /// The advanced settings button was pressed.
        /// </summary>
        public event EventHandler AdvancedButtonClick;

        /// <summary>
        /// A value has changed, so the document needs to be marked dirty.
        /// </summary>
        public event EventHandler Dirty;

        /// <summary>
        /// Shows the connector's values. Automatic addressing is offered only where the connector
        /// has the parameter and no Modbus TCP head works as fieldbus head: the head is reached at
        /// the fixed address of its NET 1.
        /// </summary>
        public void Reload(IConnector connector, bool modbusHeadActive)
        {
            var device = connector.GetDeviceObject();
            _isNX5000 = device != null && CoDeSysDeviceHelper.IsNX5000(device);

            var obtainIpParameter = ParameterHelper.GetConnectorParameter(ParameterID.ObterIPAutomatic, connector);
            obtainIpAutomatic.Visible = obtainIpParameter != null && !modbusHeadActive;
            obtainIpAutomatic.Checked = obtainIpAutomatic.Visible && ParameterHelper.GetBooleanValue(obtainIpParameter, false);
            _controlConfig.SetIPAddress(ipAddress, ParameterHelper.GetConnectorParameter(ParameterID.IP, connector));
            _controlConfig.SetIPAddress(subnetMask, ParameterHelper.GetConnectorParameter(ParameterID.SubnetMask, connector));
            _controlConfig.SetIPAddress(gateway, ParameterHelper.GetConnectorParameter(ParameterID.Gateway, connector));
            UpdateState();
        }

        /// <summary>
        /// Writes the values that changed into the connector's parameters, unless an address fails
        /// its check.
        /// </summary>
        public void Save(IConnector connector)
        {
            if (!UpdateState())
            {
                return;
            }

            if (obtainIpAutomatic.Visible)
            {
                SetValue(connector, ParameterID.ObterIPAutomatic, obtainIpAutomatic.Checked.ToString(CultureInfo.InvariantCulture).ToUpperInvariant());
            }

            SetValue(connector, ParameterID.IP, ParameterHelper.FromIPAddress(ipAddress.Text.Trim()));
            SetValue(connector, ParameterID.SubnetMask, ParameterHelper.FromIPAddress(subnetMask.Text.Trim()));
            SetValue(connector, ParameterID.Gateway, ParameterHelper.FromIPAddress(gateway.Text.Trim()));
        }

        private static void SetValue(IConnector connector, long parameterId, string value)
        {
            var parameter = ParameterHelper.GetConnectorParameter(parameterId, connector);
            if (parameter != null && !string.Equals(parameter.Value, value, StringComparison.OrdinalIgnoreCase))
            {
                parameter.Value = value;
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            UpdateState();
            Dirty?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The addresses are fixed by hand only while automatic addressing is off. Marks each address
        /// that fails its check; false when one fails.
        /// </summary>
        private bool UpdateState()
        {
            ipAddress.Enabled = subnetMask.Enabled = gateway.Enabled = !obtainIpAutomatic.Checked;

            var ethData = new EthernetData(IpMethodEnum.FixedIP, _isNX5000);
            ethData.AddField(EthernetFieldsEnum.IpAActive, Strings.Eth0PageControl_IP, ipAddress.Text.Trim());
            ethData.AddField(EthernetFieldsEnum.SubnetMask, Strings.Eth0PageControl_SubnetMask, subnetMask.Text.Trim());
            ethData.AddField(EthernetFieldsEnum.Gateway, Strings.Eth0PageControl_Gateway, gateway.Text.Trim());
            EthernetHelper.ValidateEthernetData(ethData, RedundancyInfoEnum.None);

            errorProvider.Clear();
            var errors = ethData.GetAllErrorMessages.Where(error => !string.IsNullOrEmpty(error.Value.FullMessage)).ToList();
            foreach (var error in errors)
            {
                var box = error.Key == EthernetFieldsEnum.SubnetMask ? subnetMask : error.Key == EthernetFieldsEnum.Gateway ? gateway : ipAddress;
                errorProvider.SetError(box, error.Value.FullMessage);
            }

            return errors.Count == 0;
        }

        private void AddRow(string text, Control control)
        {
            int row = layout.RowCount++;
            if (text != null)
            {
                layout.Controls.Add(new Label { AutoSize = true, Text = text, Anchor = AnchorStyles.Left }, 0, row);
            }

            layout.Controls.Add(control, 1, row);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                errorProvider.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
