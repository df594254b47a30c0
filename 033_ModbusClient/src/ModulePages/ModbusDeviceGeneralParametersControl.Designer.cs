namespace Modbus.Client.ModulePages
{
    partial class ModbusDeviceGeneralParametersControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusDeviceGeneralParametersControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.settingsGroup = new System.Windows.Forms.GroupBox();
            this.settingsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ipLabel = new System.Windows.Forms.Label();
            this.tcpPortLabel = new System.Windows.Forms.Label();
            this.ipIPControl = new iptb.IPTextBox();
            this.tcpPortNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.slaveAddressLabel = new System.Windows.Forms.Label();
            this.communicationTimeoutLabel = new System.Windows.Forms.Label();
            this.maximumRetriesLabel = new System.Windows.Forms.Label();
            this.slaveAddressNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.communicationTimeoutNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.maximumRetriesNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.advancedButton = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout.SuspendLayout();
            this.settingsGroup.SuspendLayout();
            this.settingsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPortNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.slaveAddressNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.communicationTimeoutNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maximumRetriesNud)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.settingsGroup, 0, 0);
            this.mainLayout.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.errorProvider.SetError(this.mainLayout, resources.GetString("mainLayout.Error"));
            this.errorProvider.SetIconAlignment(this.mainLayout, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mainLayout.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.mainLayout, ((int)(resources.GetObject("mainLayout.IconPadding"))));
            this.mainLayout.Name = "mainLayout";
            // 
            // settingsGroup
            // 
            resources.ApplyResources(this.settingsGroup, "settingsGroup");
            this.settingsGroup.Controls.Add(this.settingsLayout);
            this.errorProvider.SetError(this.settingsGroup, resources.GetString("settingsGroup.Error"));
            this.errorProvider.SetIconAlignment(this.settingsGroup, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("settingsGroup.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.settingsGroup, ((int)(resources.GetObject("settingsGroup.IconPadding"))));
            this.settingsGroup.Name = "settingsGroup";
            this.settingsGroup.TabStop = false;
            // 
            // settingsLayout
            // 
            resources.ApplyResources(this.settingsLayout, "settingsLayout");
            this.settingsLayout.Controls.Add(this.ipLabel, 0, 0);
            this.settingsLayout.Controls.Add(this.tcpPortLabel, 0, 1);
            this.settingsLayout.Controls.Add(this.ipIPControl, 1, 0);
            this.settingsLayout.Controls.Add(this.tcpPortNud, 1, 1);
            this.settingsLayout.Controls.Add(this.slaveAddressLabel, 0, 2);
            this.settingsLayout.Controls.Add(this.communicationTimeoutLabel, 0, 3);
            this.settingsLayout.Controls.Add(this.maximumRetriesLabel, 0, 4);
            this.settingsLayout.Controls.Add(this.slaveAddressNud, 1, 2);
            this.settingsLayout.Controls.Add(this.communicationTimeoutNud, 1, 3);
            this.settingsLayout.Controls.Add(this.maximumRetriesNud, 1, 4);
            this.errorProvider.SetError(this.settingsLayout, resources.GetString("settingsLayout.Error"));
            this.errorProvider.SetIconAlignment(this.settingsLayout, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("settingsLayout.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.settingsLayout, ((int)(resources.GetObject("settingsLayout.IconPadding"))));
            this.settingsLayout.Name = "settingsLayout";
            // 
            // ipLabel
            // 
            resources.ApplyResources(this.ipLabel, "ipLabel");
            this.errorProvider.SetError(this.ipLabel, resources.GetString("ipLabel.Error"));
            this.errorProvider.SetIconAlignment(this.ipLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ipLabel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.ipLabel, ((int)(resources.GetObject("ipLabel.IconPadding"))));
            this.ipLabel.Name = "ipLabel";
            // 
            // tcpPortLabel
            // 
            resources.ApplyResources(this.tcpPortLabel, "tcpPortLabel");
            this.errorProvider.SetError(this.tcpPortLabel, resources.GetString("tcpPortLabel.Error"));
            this.errorProvider.SetIconAlignment(this.tcpPortLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tcpPortLabel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.tcpPortLabel, ((int)(resources.GetObject("tcpPortLabel.IconPadding"))));
            this.tcpPortLabel.Name = "tcpPortLabel";
            // 
            // ipIPControl
            // 
            resources.ApplyResources(this.ipIPControl, "ipIPControl");
            this.errorProvider.SetError(this.ipIPControl, resources.GetString("ipIPControl.Error"));
            this.errorProvider.SetIconAlignment(this.ipIPControl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ipIPControl.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.ipIPControl, ((int)(resources.GetObject("ipIPControl.IconPadding"))));
            this.ipIPControl.IpByteArray = new byte[] {
                ((byte)(0)),
                ((byte)(0)),
                ((byte)(0)),
                ((byte)(0))};
            this.ipIPControl.Name = "ipIPControl";
            this.ipIPControl.ToolTipText = "";
            // 
            // tcpPortNud
            // 
            resources.ApplyResources(this.tcpPortNud, "tcpPortNud");
            this.errorProvider.SetError(this.tcpPortNud, resources.GetString("tcpPortNud.Error"));
            this.errorProvider.SetIconAlignment(this.tcpPortNud, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tcpPortNud.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.tcpPortNud, ((int)(resources.GetObject("tcpPortNud.IconPadding"))));
            this.tcpPortNud.Name = "tcpPortNud";
            // 
            // slaveAddressLabel
            // 
            resources.ApplyResources(this.slaveAddressLabel, "slaveAddressLabel");
            this.errorProvider.SetError(this.slaveAddressLabel, resources.GetString("slaveAddressLabel.Error"));
            this.errorProvider.SetIconAlignment(this.slaveAddressLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("slaveAddressLabel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.slaveAddressLabel, ((int)(resources.GetObject("slaveAddressLabel.IconPadding"))));
            this.slaveAddressLabel.Name = "slaveAddressLabel";
            // 
            // communicationTimeoutLabel
            // 
            resources.ApplyResources(this.communicationTimeoutLabel, "communicationTimeoutLabel");
            this.errorProvider.SetError(this.communicationTimeoutLabel, resources.GetString("communicationTimeoutLabel.Error"));
            this.errorProvider.SetIconAlignment(this.communicationTimeoutLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("communicationTimeoutLabel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.communicationTimeoutLabel, ((int)(resources.GetObject("communicationTimeoutLabel.IconPadding"))));
            this.communicationTimeoutLabel.Name = "communicationTimeoutLabel";
            // 
            // maximumRetriesLabel
            // 
            resources.ApplyResources(this.maximumRetriesLabel, "maximumRetriesLabel");
            this.errorProvider.SetError(this.maximumRetriesLabel, resources.GetString("maximumRetriesLabel.Error"));
            this.errorProvider.SetIconAlignment(this.maximumRetriesLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("maximumRetriesLabel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.maximumRetriesLabel, ((int)(resources.GetObject("maximumRetriesLabel.IconPadding"))));
            this.maximumRetriesLabel.Name = "maximumRetriesLabel";
            // 
            // slaveAddressNud
            // 
            resources.ApplyResources(this.slaveAddressNud, "slaveAddressNud");
            this.errorProvider.SetError(this.slaveAddressNud, resources.GetString("slaveAddressNud.Error"));
            this.errorProvider.SetIconAlignment(this.slaveAddressNud, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("slaveAddressNud.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.slaveAddressNud, ((int)(resources.GetObject("slaveAddressNud.IconPadding"))));
            this.slaveAddressNud.Name = "slaveAddressNud";
            // 
            // communicationTimeoutNud
            // 
            resources.ApplyResources(this.communicationTimeoutNud, "communicationTimeoutNud");
            this.errorProvider.SetError(this.communicationTimeoutNud, resources.GetString("communicationTimeoutNud.Error"));
            this.errorProvider.SetIconAlignment(this.communicationTimeoutNud, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("communicationTimeoutNud.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.communicationTimeoutNud, ((int)(resources.GetObject("communicationTimeoutNud.IconPadding"))));
            this.communicationTimeoutNud.Name = "communicationTimeoutNud";
            // 
            // maximumRetriesNud
            // 
            resources.ApplyResources(this.maximumRetriesNud, "maximumRetriesNud");
            this.errorProvider.SetError(this.maximumRetriesNud, resources.GetString("maximumRetriesNud.Error"));
            this.errorProvider.SetIconAlignment(this.maximumRetriesNud, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("maximumRetriesNud.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.maximumRetriesNud, ((int)(resources.GetObject("maximumRetriesNud.IconPadding"))));
            this.maximumRetriesNud.Name = "maximumRetriesNud";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.advancedButton);
            this.errorProvider.SetError(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.Error"));
            this.errorProvider.SetIconAlignment(this.flowLayoutPanel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flowLayoutPanel1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flowLayoutPanel1, ((int)(resources.GetObject("flowLayoutPanel1.IconPadding"))));
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // advancedButton
            // 
            resources.ApplyResources(this.advancedButton, "advancedButton");
            this.errorProvider.SetError(this.advancedButton, resources.GetString("advancedButton.Error"));
            this.errorProvider.SetIconAlignment(this.advancedButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("advancedButton.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.advancedButton, ((int)(resources.GetObject("advancedButton.IconPadding"))));
            this.advancedButton.Name = "advancedButton";
            this.advancedButton.UseVisualStyleBackColor = true;
            this.advancedButton.Click += new System.EventHandler(this.OnAdvancedButtonClick);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // ModbusDeviceGeneralParametersControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.errorProvider.SetError(this, resources.GetString("$this.Error"));
            this.errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
            this.Name = "ModbusDeviceGeneralParametersControl";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.settingsGroup.ResumeLayout(false);
            this.settingsGroup.PerformLayout();
            this.settingsLayout.ResumeLayout(false);
            this.settingsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPortNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.slaveAddressNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.communicationTimeoutNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maximumRetriesNud)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox settingsGroup;
        private System.Windows.Forms.TableLayoutPanel settingsLayout;
        private System.Windows.Forms.Label ipLabel;
        private System.Windows.Forms.Label tcpPortLabel;
        private iptb.IPTextBox ipIPControl;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button advancedButton;
        private UtilityUI.Controls.NumericUpDownExtended tcpPortNud;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label slaveAddressLabel;
        private System.Windows.Forms.Label communicationTimeoutLabel;
        private System.Windows.Forms.Label maximumRetriesLabel;
        private UtilityUI.Controls.NumericUpDownExtended slaveAddressNud;
        private UtilityUI.Controls.NumericUpDownExtended communicationTimeoutNud;
        private UtilityUI.Controls.NumericUpDownExtended maximumRetriesNud;
    }
}
