using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;

using _3S.ElreVia.DeviceObject;

using Evsatro.Forms.Grids;
using Evsatro.Forms.Util;
using Evsatro.Forms.BaseForms;

namespace Evsatro.Forms
{
    /// <summary>
    /// This class extends a UserControl to provide Modbus TCP/RTU specific values.
    /// </summary>
    public partial class ModbusPageControl : UserControl
    {
        /// <summary>
        /// Number of mapping rows given to InitMappingsGrid, or 0 until it is called.
        /// </summary>
        private int _initNumMappings;

        #region Constructors

        /// <summary>
        /// Instantiates a new ModbusPageControl.
        /// </summary>
        public ModbusPageControl(string deviceId)
        {
            InitializeComponent();

            // "1026 F001" is in both lists, so only that id gets the server layout with protocol
            // choice. "1026 F002" gets the client layout, "1026 F004" gets the master layout
            // without protocol, and any other id gets the slave layout.
            bool isEthernetMaster = deviceId == "1026 F001" || deviceId == "1026 F002";
            bool isEthernetDevice = deviceId == "1026 F004" || deviceId == "1026 F001";

            Padding = DefaultFormOptions.UserControlPadding;

            advancedButton.Text = Resources.Strings.ModbusPageControl_ButtonAdvaned;
            tcpPort.ValueChanged += OnTcpPortChange;
            disableMappings.ValueChanged += OnDisableMappingsChange;
            startAddress.ValueChanged += OnStartAddressChange;
            // This must stay ahead of any SetupStartAddress call, which hands nudSize.Value to
            // ControlConfig. nudSize is read-only, so the user cannot change this 20.
            nudSize.Value = 20;

            if (isEthernetMaster)
            {
                if (isEthernetDevice)
                {
                    serverSettings.Text = Resources.Strings.ModbusPageControl_ServerSettings;
                    serverMappings.Text = Resources.Strings.ModbusPageControl_ServerMappings;
                    protocol.Text = Resources.Strings.ModbusPageControl_Protocol;

                    deviceMappings.Visible = false;
                    serverMappings.Dock = DockStyle.Fill;
                }
                else
                {
                    serverSettings.Text = Resources.Strings.ModbusPageControl_ClientSettings;
                    serverMappings.Text = Resources.Strings.ModbusPageControl_Devices;

                    // These controls are removed from the table rather than hidden. They still
                    // exist, so TcpPortValue and DisablingMappingsValue keep returning their
                    // values.
                    tableLayoutPanel2.Controls.Remove(tcpPort);
                    tableLayoutPanel2.Controls.Remove(labelTcpPort);

                    tableLayoutPanel2.Controls.Remove(disableMappings);
                    tableLayoutPanel2.Controls.Remove(labelDisableMappings);
                    tableLayoutPanel2.Controls.Remove(labelDisableMappingRange);

                    advancedButton.Visible = false;
                }

                // Only this layout marks the document dirty on a protocol switch. CheckedChanged
                // on modBusRadio1 fires both when it is checked and when checking modBusRadio2
                // clears it, so one handler covers both radios.
                modBusRadio1.CheckedChanged += OnValueChanged;
            }
            else if (isEthernetDevice)
            {
                serverSettings.Text = Resources.Strings.ModbusPageControl_MasterSettings;
                serverMappings.Text = Resources.Strings.ModbusPageControl_Devices;

                tableLayoutPanel2.Controls.Remove(tcpPort);
                tableLayoutPanel2.Controls.Remove(labelTcpPort);

                tableLayoutPanel2.Controls.Remove(disableMappings);
                tableLayoutPanel2.Controls.Remove(labelDisableMappings);
                tableLayoutPanel2.Controls.Remove(labelDisableMappingRange);

                // Without the protocol box, ProtocolValue still reads the designer default of
                // modBusRadio1 unless SetupProtocol or SetProtocolValue changes it.
                tableLayoutPanel2.Controls.Remove(protocol);
            }
            else
            {
                serverSettings.Text = Resources.Strings.ModbusPageControl_SlaveSettings;
                serverMappings.Text = Resources.Strings.ModbusPageControl_SlaveMappings;

                protocol.Visible = false;
                deviceMappings.Visible = false;
                serverMappings.Dock = DockStyle.Fill;
            }

            // Only mappingGrid forwards row changes, while both grids share the buttons query.
            mappingGrid.SelectedIndexChanged += OnSelectedIndexChanged;
            mappingGrid.QueryButtonsEnabled += OnQueryButtonsEnabled;
            deviceMappingGrid.QueryButtonsEnabled += OnQueryButtonsEnabled;

            // The protocol lock here reflects only the login state at construction.
            // UpdateStateButtons repeats this check to follow later logins and logouts.
            if (AP.Deps.Engine.Projects.PrimaryProject != null && AP.Deps.OnlineMgr.GetApplication(AP.Deps.Engine.Projects.PrimaryProject.ActiveApplication).IsLoggedIn)
            {
                protocol.Enabled = false;
            }
            else
            {
                protocol.Enabled = true;
            }

            // Clicking empty space moves focus to the table, taking it away from any NumericUpDown
            // being typed into so that it commits its text.
            this.Click += ModbusPageControl_Click;
            this.tableLayoutPanel2.Click += ModbusPageControl_Click;
            this.tableLayoutPanel2.Focus();
        }
        #endregion

        #region Public Delegate Events

        /// <summary>
        /// Event used when Advanced Modbus Settings button have been pressed.
        /// </summary>
        public event EventHandler AdvancedButtonClick;

        /// <summary>
        /// Event used whenever a value has changed to signal that the document needs to be marked dirty.
        /// </summary>
        public event EventHandler Dirty;

        /// <summary>
        /// A grid's row has changed.
        /// </summary>
        public event EventHandler<MappingGridEventArgs> MappingsGridSelectedIndexChanged;

        /// <summary>
        /// Request formatted text based on a particular key.
        /// </summary>
        public event EventHandler<EditMappingFormLabelFormatEventArgs> RequestFormattedLabelText;

        /// <summary>
        /// Event triggered when the QueryButtons state is being requested.
        /// </summary>
        public event CancelEventHandler QueryButtonsEnabled;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the value of the TCP Port.
        /// </summary>
        public string TcpPortValue
        {
            get { return tcpPort.Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets the value of the DisablingMappings.
        /// </summary>
        public string DisablingMappingsValue
        {
            get { return disableMappings.Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets the value of the StartAddress.
        /// </summary>
        public string StartAddressValue
        {
            get { return startAddress.Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Indicates whether Modbus protocol RTU Over TCP was selected.
        /// </summary>
        public bool ModbusProtocolIsRTUOverTCP
        {
            get { return modBusRadio1.Checked ? true : false; }
        }

        /// <summary>
        /// Gets the Modbus ProtocolValue.
        /// </summary>
        public string ProtocolValue
        {
            // Yields "TRUE" or "FALSE", the same strings as the Tag values of modBusRadio1 and
            // modBusRadio2. bool.ToString gives "True", which is then upper-cased.
            get { return modBusRadio1.Checked.ToString(CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture); }
        }

        public IMappingGridConfig MappingGridConfig
        {
            get { return mappingGrid; }
        }

        public IMappingGridConfig DeviceMappingGridConfig
        {
            get { return deviceMappingGrid; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Initialize the Grid with the number of need mappings.
        /// </summary>
        /// <param name="numMappings">The number of rows needed for the grid.</param>
        public void InitMappingsGrid(int numMappings)
        {
            // Call this before SetupDisableMappings, which passes _initNumMappings / 8 to
            // ControlConfig. For example, 100 mappings give 12 by integer division, and the result
            // is 0 if InitMappingsGrid was never called.
            _initNumMappings = numMappings;
            mappingGrid.InitRows(numMappings);
        }

        /// <summary>
        /// Sets the Device Mapping group box text.
        /// </summary>
        /// <param name="name">The instance name shown in the group box.</param>
        public void SetDeviceMappingInstanceName(string name)
        {
            // A null or empty name disables the group box and shows that name as its text, leaving
            // no caption.
            if (string.IsNullOrEmpty(name))
            {
                deviceMappings.Text = name;
                deviceMappings.Enabled = false;
            }
            else
            {
                deviceMappings.Enabled = true;
                deviceMappings.Text = string.Format(CultureInfo.InvariantCulture, Resources.Strings.ModbusPageControl_DeviceMappings, name);
            }
        }

        /// <summary>
        /// Display the TCP port.
        /// </summary>
        /// <param name="paramTcpPort">The TCP port parameter from the device.</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public void SetupTcpPort(IParameter paramTcpPort)
        {
            ControlConfig control = new ControlConfig(this.toolTip1);
            control.SetNumericUpDown(this.labelTcpPort, this.tcpPort, paramTcpPort);

            // The handler is called directly because ValueChanged does not fire when the parameter
            // leaves the value unchanged. This also raises Dirty with this control as sender.
            OnTcpPortChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Display the DisableMappings.
        /// </summary>
        /// <param name="paramDisablingMappings">The number of discrete mappings in the device.</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public void SetupDisableMappings(IParameter paramDisablingMappings)
        {
            ControlConfig control = new ControlConfig(this.toolTip1);
            control.SetNumericUpDown(this.labelDisableMappings, this.disableMappings, paramDisablingMappings, _initNumMappings / 8);

            // Passing this as sender skips the NumericUpDown check in OnDisableMappingsChange, but
            // the range label is still refreshed and Dirty is still raised.
            OnDisableMappingsChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Display the StartAddress.
        /// </summary>
        /// <param name="paramStartAddress">The address we start in the PLC.</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public void SetupStartAddress(IParameter paramStartAddress)
        {
            ControlConfig control = new ControlConfig(toolTip1);
            control.SetNumericUpDown(labelStartAddress, startAddress, paramStartAddress, nudSize.Value);

            // Refreshes the start address range label and raises Dirty even when the value did not
            // change.
            OnStartAddressChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Setup the Protocol Selection radio buttons.
        /// </summary>
        /// <param name="paramProtocol">Either TCP or RTU.</param>
        public void SetupProtocol(IParameter paramProtocol)
        {
            ControlConfig control = new ControlConfig(toolTip1);
            control.SetRadioButtons(new RadioButton[] { modBusRadio1, modBusRadio2 }, paramProtocol);
        }

        /// <summary>
        /// Set the Protocol Value based on true or false.
        /// </summary>
        /// <param name="value">When true, selects the RTU modebus protocol.</param>
        public void SetProtocolValue(bool value)
        {
            if (value)
            {
                // Checking one radio clears the other in the protocol group box.
                modBusRadio1.Checked = true;
            }
            else
            {
                modBusRadio2.Checked = true;
            }
        }

        /// <summary>
        /// Update the State buttons.
        /// </summary>
        public void UpdateStateButtons()
        {
            mappingGrid.UpdateStateButtons();
            deviceMappingGrid.UpdateStateButtons();

            if (AP.Deps.Engine.Projects.PrimaryProject != null && AP.Deps.OnlineMgr.GetApplication(AP.Deps.Engine.Projects.PrimaryProject.ActiveApplication).IsLoggedIn)
            {
                protocol.Enabled = false;
            }
            else
            {
                protocol.Enabled = true;
            }
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Returns 0 for null, empty, non-integer or out-of-range text, so a stored 0 cannot be
        /// told apart from a failed parse. For example, " -3 " gives -3 and "5.0" gives 0.
        /// </summary>
        internal static int FromParamStringValue(string value)
        {
            int targetValue = 0;

            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out targetValue))
            {
                return 0;
            }

            return targetValue;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// This event handler raises the <see cref="QueryButtonsEnabled"/> event.
        /// </summary>
        /// <param name="sender">The control object that raised the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> object which contains the context of the event.</param>
        protected void OnQueryButtonsEnabled(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no subscriber, e keeps whatever Cancel value the grid set.
            if (QueryButtonsEnabled != null)
            {
                QueryButtonsEnabled(sender, e);
            }
        }
        #endregion

        #region Private Methods

        private void ModbusPageControl_Click(object sender, EventArgs e)
        {
            tableLayoutPanel2.Focus();
        }

        private void OnSelectedIndexChanged(object sender, MappingGridEventArgs e)
        {
            if (this.MappingsGridSelectedIndexChanged != null)
            {
                MappingsGridSelectedIndexChanged(sender, e);
            }
        }

        private void OnDisableMappingsChange(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(NumericUpDown))
            {
                NumericUpDown numeric = this.disableMappings;

                if (numeric.Value != (int)numeric.Value)
                {
                    numeric.Value = (int)numeric.Value;
                    AP.Deps.Engine.MessageService.Error(Resources.Strings.ControlConfig_InvalidNumber);
                }
            }

            // The range label is only refreshed when a subscriber supplies text. Otherwise it
            // keeps its previous text.
            if (RequestFormattedLabelText != null)
            {
                EditMappingFormLabelFormatEventArgs eventArgs = new EditMappingFormLabelFormatEventArgs("DisableMappings");
                eventArgs.State = this.disableMappings;
                RequestFormattedLabelText(this, eventArgs);
                labelDisableMappingRange.Text = eventArgs.Text;
            }

            OnValueChanged(sender, e);
        }

        private void OnStartAddressChange(object sender, EventArgs e)
        {
            if (RequestFormattedLabelText != null)
            {
                EditMappingFormLabelFormatEventArgs eventArgs = new EditMappingFormLabelFormatEventArgs("StartAddress");
                eventArgs.State = this.startAddress;
                RequestFormattedLabelText(this, eventArgs);
                labelStartAddressRange.Text = eventArgs.Text;
            }

            OnValueChanged(sender, e);
        }

        private void OnTcpPortChange(object sender, EventArgs e)
        {
            OnValueChanged(sender, e);
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (this.Dirty != null)
            {
                this.Dirty(sender, e);
            }
        }

        /// <summary>
        /// Raised with this control as sender rather than the button, unlike Dirty, which passes
        /// the original sender on.
        /// </summary>
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            if (this.AdvancedButtonClick != null)
            {
                this.AdvancedButtonClick(this, e);
            }
        }
        #endregion
    }
}
