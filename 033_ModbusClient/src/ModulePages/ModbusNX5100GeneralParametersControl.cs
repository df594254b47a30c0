/*
 * Edits a Modbus device's general parameters through a FormParameterLoader, which ties each
 * control to a named parameter. The loader runs over a DeviceAdapter that registers
 * ModbusClientNX5100Binding. Reload, Save and the selection methods pass straight through to the
 * loader. The timeout field and the Advanced button depend on whether the loader's binding type is
 * the client binding.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.OnlineHelp;
using static _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.DeviceEditor;
using CodeBase.DeviceBinding;
using CodeBaseUI.Loader;
using Modbus.Client.Bindings;
using System.Linq;

namespace Modbus.Client.ModulePages
{
    public class ModbusNX5100GeneralParametersControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        private FormParameterLoader _loader;
        private IDeviceEditorFrame _deviceEditorFrame;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel mainLayout;
        private GroupBox settingsGroup;
        private TableLayoutPanel settingsLayout;
        private Label ipLabel;
        private Label maskLabel;
        private iptb.IPTextBox ipIPControl;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button advancedButton;
        private UtilityUI.Controls.NumericUpDownExtended tcpPortNud;
        private ErrorProvider errorProvider;
        private Label gatewayLabel;
        private Label tcpPortLabel;
        private Label slaveAddressLabel;
        private UtilityUI.Controls.NumericUpDownExtended slaveAddressNud;
        private UtilityUI.Controls.NumericUpDownExtended communicationTimeoutNud;
        private UtilityUI.Controls.NumericUpDownExtended maximumRetriesNud;
        private Label maximumRetriesLabel;
        private Label communicationTimeoutLabel;
        private iptb.IPTextBox maskIPControl;
        private iptb.IPTextBox gatewayIPControl;

        public ModbusNX5100GeneralParametersControl(IDeviceEditorFrame deviceEditorFrame)
        {
            // InitializeComponent must run first, because the LoadControl calls below receive the
            // controls it creates.
            InitializeComponent();
            _deviceEditorFrame = deviceEditorFrame;
            DeviceAdapter deviceAdapter = new DeviceAdapter();
            deviceAdapter.AddDeviceBindType(typeof(ModbusClientNX5100Binding));

            // The loader must exist before IsModbusClient is read, since that property reads its
            // DeviceBindingType.
            _loader = new FormParameterLoader(deviceAdapter, _deviceEditorFrame.Editor,
                    errorProvider, 0, false, false);
            _loader.LoadControl("IPAddress", ipIPControl, ipLabel);
            _loader.LoadControl("SubnetworkMask", maskIPControl, maskLabel);
            _loader.LoadControl("GatewayAddress", gatewayIPControl, gatewayLabel);
            _loader.LoadControl("TcpPort", tcpPortNud, tcpPortLabel);
            _loader.LoadControl("SlaveAddress", slaveAddressNud, slaveAddressLabel);
            _loader.LoadControl("MaximumNumberOfRetries", maximumRetriesNud, maximumRetriesLabel);

            // Only the non-client case binds CommunicationTimeOut and hides Advanced. The client
            // case hides the timeout row and keeps Advanced visible.
            if (!IsModbusClient)
            {
                _loader.LoadControl("CommunicationTimeOut", communicationTimeoutNud, communicationTimeoutLabel);

                advancedButton.Visible = false;
            }
            else
            {
                communicationTimeoutLabel.Visible = false;
                communicationTimeoutNud.Visible = false;
            }
        }

        /// <summary>
        /// This value also chooses the help file in GetOnlineHelpUrl.
        /// </summary>
        private bool IsModbusClient
        {
            get { return _loader.DeviceBindingType == typeof(ModbusClientNX5100Binding); }
        }

        private bool IsModbusMaster
        {
            get { return _loader.DeviceBindingType == typeof(ModbusMasterDeviceBinding); }
        }

        public void Reload()
        {
            _loader.Reload();
        }

        public void Save()
        {
            _loader.Save(false, false);
        }

        /// <summary>
        /// length is ignored, and only the position reaches the loader.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public bool CanSelectPosition(long position, int length)
        {
            return _loader.CanSelect(position);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public void SelectPosition(long position, int length)
        {
            _loader.Select(position);
        }

        public string GetOnlineHelpKeyword()
        {
            // No keyword is given; the help location comes from GetOnlineHelpUrl.
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            // Example: a client binding yields the client help file name followed by "::/MODBUS
            // Device/General_Parameters.htm". Any other binding uses the master help file.
            string chmFileName = IsModbusClient ? "Veltebex.Hadron.Modbus.Client.chm" : "Veltebex.Hadron.Modbus.Master.chm";
            string url = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}::/MODBUS Device/General_Parameters.htm", chmFileName);

            return url;
        }

        private void OnAdvancedButtonClick(object sender, EventArgs e)
        {
            IMetaObject current = _deviceEditorFrame.Editor.GetObjectToRead();
            // The binding is read from the parent object, found by project handle and
            // ParentObjectGuid, not from the edited object.
            IObject curDevice = ObjectMgr.GetObjectToRead(current.ProjectHandle, current.ParentObjectGuid).Object;

            DeviceAdapter deviceAdapter = new DeviceAdapter();
            deviceAdapter.AddDeviceBindType(typeof(ModbusClientBinding));
            // Only the first loaded device is used, and the as cast turns any other binding type
            // into null.
            ModbusClientBinding binding = deviceAdapter.LoadDevices(curDevice.MetaObject).FirstOrDefault() as ModbusClientBinding;
            var isRtuOverTcp = binding.ConnectionMode == ModbusProtocol.RtuOverTcp;

            ModbusClientDeviceAdvancedSettings settingsForm = new ModbusClientDeviceAdvancedSettings(_deviceEditorFrame.Editor, isRtuOverTcp);
            // OK saves the dialog's values, and any other result calls Cancel instead.
            if (settingsForm.ShowDialog() == DialogResult.OK)
            {
                settingsForm.Save();
            }
            else
            {
                settingsForm.Cancel();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// components owns the ErrorProvider created in InitializeComponent, so it is released
        /// here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: rows 0 to 6 hold IP, mask, gateway, TCP port, slave address, timeout
        /// and retries. Labels are in column 0 and editors in column 1.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusNX5100GeneralParametersControl));
            this.mainLayout = new TableLayoutPanel();
            this.settingsGroup = new GroupBox();
            this.settingsLayout = new TableLayoutPanel();
            this.maximumRetriesLabel = new Label();
            this.communicationTimeoutLabel = new Label();
            this.ipLabel = new Label();
            this.maskLabel = new Label();
            this.ipIPControl = new iptb.IPTextBox();
            this.gatewayLabel = new Label();
            this.tcpPortLabel = new Label();
            this.slaveAddressLabel = new Label();
            this.maximumRetriesNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.communicationTimeoutNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.slaveAddressNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.tcpPortNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.maskIPControl = new iptb.IPTextBox();
            this.gatewayIPControl = new iptb.IPTextBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.advancedButton = new Button();
            this.errorProvider = new ErrorProvider(this.components);
            this.mainLayout.SuspendLayout();
            this.settingsGroup.SuspendLayout();
            this.settingsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.maximumRetriesNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.communicationTimeoutNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.slaveAddressNud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.tcpPortNud).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.settingsGroup, 0, 0);
            this.mainLayout.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.errorProvider.SetIconAlignment(this.mainLayout, (ErrorIconAlignment)resources.GetObject("mainLayout.IconAlignment"));
            this.mainLayout.Name = "mainLayout";
            // 
            // settingsGroup
            // 
            resources.ApplyResources(this.settingsGroup, "settingsGroup");
            this.settingsGroup.Controls.Add(this.settingsLayout);
            this.errorProvider.SetIconAlignment(this.settingsGroup, (ErrorIconAlignment)resources.GetObject("settingsGroup.IconAlignment"));
            this.settingsGroup.Name = "settingsGroup";
            this.settingsGroup.TabStop = false;
            // 
            // settingsLayout
            // 
            resources.ApplyResources(this.settingsLayout, "settingsLayout");
            this.settingsLayout.Controls.Add(this.maximumRetriesLabel, 0, 6);
            this.settingsLayout.Controls.Add(this.communicationTimeoutLabel, 0, 5);
            this.settingsLayout.Controls.Add(this.ipLabel, 0, 0);
            this.settingsLayout.Controls.Add(this.maskLabel, 0, 1);
            this.settingsLayout.Controls.Add(this.ipIPControl, 1, 0);
            this.settingsLayout.Controls.Add(this.gatewayLabel, 0, 2);
            this.settingsLayout.Controls.Add(this.tcpPortLabel, 0, 3);
            this.settingsLayout.Controls.Add(this.slaveAddressLabel, 0, 4);
            this.settingsLayout.Controls.Add(this.maximumRetriesNud, 1, 6);
            this.settingsLayout.Controls.Add(this.communicationTimeoutNud, 1, 5);
            this.settingsLayout.Controls.Add(this.slaveAddressNud, 1, 4);
            this.settingsLayout.Controls.Add(this.tcpPortNud, 1, 3);
            this.settingsLayout.Controls.Add(this.maskIPControl, 1, 1);
            this.settingsLayout.Controls.Add(this.gatewayIPControl, 1, 2);
            this.errorProvider.SetIconAlignment(this.settingsLayout, (ErrorIconAlignment)resources.GetObject("settingsLayout.IconAlignment"));
            this.settingsLayout.Name = "settingsLayout";
            // 
            // maximumRetriesLabel
            // 
            resources.ApplyResources(this.maximumRetriesLabel, "maximumRetriesLabel");
            this.errorProvider.SetIconAlignment(this.maximumRetriesLabel, (ErrorIconAlignment)resources.GetObject("maximumRetriesLabel.IconAlignment"));
            this.maximumRetriesLabel.Name = "maximumRetriesLabel";
            // 
            // communicationTimeoutLabel
            // 
            resources.ApplyResources(this.communicationTimeoutLabel, "communicationTimeoutLabel");
            this.errorProvider.SetIconAlignment(this.communicationTimeoutLabel, (ErrorIconAlignment)resources.GetObject("communicationTimeoutLabel.IconAlignment"));
            this.communicationTimeoutLabel.Name = "communicationTimeoutLabel";
            // 
            // ipLabel
            // 
            resources.ApplyResources(this.ipLabel, "ipLabel");
            this.errorProvider.SetIconAlignment(this.ipLabel, (ErrorIconAlignment)resources.GetObject("ipLabel.IconAlignment"));
            this.ipLabel.Name = "ipLabel";
            // 
            // maskLabel
            // 
            resources.ApplyResources(this.maskLabel, "maskLabel");
            this.errorProvider.SetIconAlignment(this.maskLabel, (ErrorIconAlignment)resources.GetObject("maskLabel.IconAlignment"));
            this.maskLabel.Name = "maskLabel";
            // 
            // ipIPControl
            // 
            this.errorProvider.SetIconAlignment(this.ipIPControl, (ErrorIconAlignment)resources.GetObject("ipIPControl.IconAlignment"));
            this.ipIPControl.IpByteArray = new byte[4];
            resources.ApplyResources(this.ipIPControl, "ipIPControl");
            this.ipIPControl.Name = "ipIPControl";
            this.ipIPControl.ToolTipText = "";
            // 
            // gatewayLabel
            // 
            resources.ApplyResources(this.gatewayLabel, "gatewayLabel");
            this.errorProvider.SetIconAlignment(this.gatewayLabel, (ErrorIconAlignment)resources.GetObject("gatewayLabel.IconAlignment"));
            this.gatewayLabel.Name = "gatewayLabel";
            // 
            // tcpPortLabel
            // 
            resources.ApplyResources(this.tcpPortLabel, "tcpPortLabel");
            this.errorProvider.SetIconAlignment(this.tcpPortLabel, (ErrorIconAlignment)resources.GetObject("tcpPortLabel.IconAlignment"));
            this.tcpPortLabel.Name = "tcpPortLabel";
            // 
            // slaveAddressLabel
            // 
            resources.ApplyResources(this.slaveAddressLabel, "slaveAddressLabel");
            this.errorProvider.SetIconAlignment(this.slaveAddressLabel, (ErrorIconAlignment)resources.GetObject("slaveAddressLabel.IconAlignment"));
            this.slaveAddressLabel.Name = "slaveAddressLabel";
            // 
            // maximumRetriesNud
            // 
            this.errorProvider.SetIconAlignment(this.maximumRetriesNud, (ErrorIconAlignment)resources.GetObject("maximumRetriesNud.IconAlignment"));
            resources.ApplyResources(this.maximumRetriesNud, "maximumRetriesNud");
            this.maximumRetriesNud.Name = "maximumRetriesNud";
            // 
            // communicationTimeoutNud
            // 
            this.errorProvider.SetIconAlignment(this.communicationTimeoutNud, (ErrorIconAlignment)resources.GetObject("communicationTimeoutNud.IconAlignment"));
            resources.ApplyResources(this.communicationTimeoutNud, "communicationTimeoutNud");
            this.communicationTimeoutNud.Name = "communicationTimeoutNud";
            // 
            // slaveAddressNud
            // 
            this.errorProvider.SetIconAlignment(this.slaveAddressNud, (ErrorIconAlignment)resources.GetObject("slaveAddressNud.IconAlignment"));
            resources.ApplyResources(this.slaveAddressNud, "slaveAddressNud");
            this.slaveAddressNud.Name = "slaveAddressNud";
            // 
            // tcpPortNud
            // 
            this.errorProvider.SetIconAlignment(this.tcpPortNud, (ErrorIconAlignment)resources.GetObject("tcpPortNud.IconAlignment"));
            resources.ApplyResources(this.tcpPortNud, "tcpPortNud");
            this.tcpPortNud.Name = "tcpPortNud";
            // 
            // maskIPControl
            // 
            this.errorProvider.SetIconAlignment(this.maskIPControl, (ErrorIconAlignment)resources.GetObject("maskIPControl.IconAlignment"));
            this.maskIPControl.IpByteArray = new byte[4];
            resources.ApplyResources(this.maskIPControl, "maskIPControl");
            this.maskIPControl.Name = "maskIPControl";
            this.maskIPControl.ToolTipText = "";
            // 
            // gatewayIPControl
            // 
            this.errorProvider.SetIconAlignment(this.gatewayIPControl, (ErrorIconAlignment)resources.GetObject("gatewayIPControl.IconAlignment"));
            this.gatewayIPControl.IpByteArray = new byte[4];
            resources.ApplyResources(this.gatewayIPControl, "gatewayIPControl");
            this.gatewayIPControl.Name = "gatewayIPControl";
            this.gatewayIPControl.ToolTipText = "";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.advancedButton);
            this.errorProvider.SetIconAlignment(this.flowLayoutPanel1, (ErrorIconAlignment)resources.GetObject("flowLayoutPanel1.IconAlignment"));
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // advancedButton
            // 
            this.errorProvider.SetIconAlignment(this.advancedButton, (ErrorIconAlignment)resources.GetObject("advancedButton.IconAlignment"));
            resources.ApplyResources(this.advancedButton, "advancedButton");
            this.advancedButton.Name = "advancedButton";
            this.advancedButton.UseVisualStyleBackColor = true;
            this.advancedButton.Click += new EventHandler(this.OnAdvancedButtonClick);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ModbusNX5100GeneralParametersControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.errorProvider.SetIconAlignment(this, (ErrorIconAlignment)resources.GetObject("$this.IconAlignment"));
            this.Name = "ModbusNX5100GeneralParametersControl";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.settingsGroup.ResumeLayout(false);
            this.settingsGroup.PerformLayout();
            this.settingsLayout.ResumeLayout(false);
            this.settingsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.maximumRetriesNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.communicationTimeoutNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.slaveAddressNud).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.tcpPortNud).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
