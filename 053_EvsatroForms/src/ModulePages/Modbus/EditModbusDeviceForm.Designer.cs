namespace Evsatro.Forms.ModulePages.Modbus
{
    partial class EditModbusDeviceForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditModbusDeviceForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.deviceSettingsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.deviceParams0Layout = new System.Windows.Forms.TableLayoutPanel();
            this.commRetries = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.commRetriesLabel = new System.Windows.Forms.Label();
            this.tcpPort = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.commTimeoutLabel = new System.Windows.Forms.Label();
            this.commTimeout = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.labelTcpPort = new System.Windows.Forms.Label();
            this.labelDestModbusAddress = new System.Windows.Forms.Label();
            this.destModbusAddress = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.labelDisablingMapping = new System.Windows.Forms.Label();
            this.disablingMapping = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.labelInstanceName = new System.Windows.Forms.Label();
            this.instanceName = new System.Windows.Forms.TextBox();
            this.destIPAddress = new iptb.IPTextBox();
            this.labelDestIPAddress = new System.Windows.Forms.Label();
            this.labelDisablingMappingRange = new System.Windows.Forms.Label();
            this.advancedButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.errorInstanceName = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            this.deviceSettingsLayout.SuspendLayout();
            this.deviceParams0Layout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.commRetries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.destModbusAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.disablingMapping)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.buttonsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorInstanceName)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.deviceSettingsLayout);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // deviceSettingsLayout
            // 
            resources.ApplyResources(this.deviceSettingsLayout, "deviceSettingsLayout");
            this.deviceSettingsLayout.Controls.Add(this.deviceParams0Layout, 0, 0);
            this.deviceSettingsLayout.Controls.Add(this.advancedButton, 0, 1);
            this.deviceSettingsLayout.Name = "deviceSettingsLayout";
            // 
            // deviceParams0Layout
            // 
            resources.ApplyResources(this.deviceParams0Layout, "deviceParams0Layout");
            this.deviceParams0Layout.Controls.Add(this.commRetries, 1, 5);
            this.deviceParams0Layout.Controls.Add(this.commRetriesLabel, 0, 5);
            this.deviceParams0Layout.Controls.Add(this.tcpPort, 1, 4);
            this.deviceParams0Layout.Controls.Add(this.commTimeoutLabel, 0, 3);
            this.deviceParams0Layout.Controls.Add(this.commTimeout, 1, 3);
            this.deviceParams0Layout.Controls.Add(this.labelTcpPort, 0, 4);
            this.deviceParams0Layout.Controls.Add(this.labelDestModbusAddress, 0, 1);
            this.deviceParams0Layout.Controls.Add(this.destModbusAddress, 1, 1);
            this.deviceParams0Layout.Controls.Add(this.labelDisablingMapping, 0, 6);
            this.deviceParams0Layout.Controls.Add(this.disablingMapping, 1, 6);
            this.deviceParams0Layout.Controls.Add(this.labelInstanceName, 0, 0);
            this.deviceParams0Layout.Controls.Add(this.instanceName, 1, 0);
            this.deviceParams0Layout.Controls.Add(this.destIPAddress, 1, 2);
            this.deviceParams0Layout.Controls.Add(this.labelDestIPAddress, 0, 2);
            this.deviceParams0Layout.Controls.Add(this.labelDisablingMappingRange, 0, 7);
            this.deviceParams0Layout.Name = "deviceParams0Layout";
            // 
            // commRetries
            // 
            resources.ApplyResources(this.commRetries, "commRetries");
            this.commRetries.Name = "commRetries";
            // 
            // commRetriesLabel
            // 
            resources.ApplyResources(this.commRetriesLabel, "commRetriesLabel");
            this.commRetriesLabel.Name = "commRetriesLabel";
            // 
            // tcpPort
            // 
            resources.ApplyResources(this.tcpPort, "tcpPort");
            this.tcpPort.Name = "tcpPort";
            // 
            // commTimeoutLabel
            // 
            resources.ApplyResources(this.commTimeoutLabel, "commTimeoutLabel");
            this.commTimeoutLabel.Name = "commTimeoutLabel";
            // 
            // commTimeout
            // 
            resources.ApplyResources(this.commTimeout, "commTimeout");
            this.commTimeout.Name = "commTimeout";
            // 
            // labelTcpPort
            // 
            resources.ApplyResources(this.labelTcpPort, "labelTcpPort");
            this.labelTcpPort.Name = "labelTcpPort";
            // 
            // labelDestModbusAddress
            // 
            resources.ApplyResources(this.labelDestModbusAddress, "labelDestModbusAddress");
            this.labelDestModbusAddress.Name = "labelDestModbusAddress";
            // 
            // destModbusAddress
            // 
            resources.ApplyResources(this.destModbusAddress, "destModbusAddress");
            this.destModbusAddress.Name = "destModbusAddress";
            // 
            // labelDisablingMapping
            // 
            resources.ApplyResources(this.labelDisablingMapping, "labelDisablingMapping");
            this.labelDisablingMapping.Name = "labelDisablingMapping";
            // 
            // disablingMapping
            // 
            resources.ApplyResources(this.disablingMapping, "disablingMapping");
            this.disablingMapping.Name = "disablingMapping";
            this.disablingMapping.ValueChanged += new System.EventHandler(this.OnDisableMappingsChange);
            // 
            // labelInstanceName
            // 
            resources.ApplyResources(this.labelInstanceName, "labelInstanceName");
            this.labelInstanceName.Name = "labelInstanceName";
            // 
            // instanceName
            // 
            resources.ApplyResources(this.instanceName, "instanceName");
            this.instanceName.Name = "instanceName";
            this.instanceName.TextChanged += new System.EventHandler(this.InstanceName_TextChanged);
            // 
            // destIPAddress
            // 
            resources.ApplyResources(this.destIPAddress, "destIPAddress");
            this.destIPAddress.Name = "destIPAddress";
            this.destIPAddress.ToolTipText = "";
            // 
            // labelDestIPAddress
            // 
            resources.ApplyResources(this.labelDestIPAddress, "labelDestIPAddress");
            this.labelDestIPAddress.Name = "labelDestIPAddress";
            // 
            // labelDisablingMappingRange
            // 
            resources.ApplyResources(this.labelDisablingMappingRange, "labelDisablingMappingRange");
            this.deviceParams0Layout.SetColumnSpan(this.labelDisablingMappingRange, 2);
            this.labelDisablingMappingRange.Name = "labelDisablingMappingRange";
            // 
            // advancedButton
            // 
            resources.ApplyResources(this.advancedButton, "advancedButton");
            this.advancedButton.CausesValidation = false;
            this.advancedButton.Name = "advancedButton";
            this.advancedButton.UseVisualStyleBackColor = true;
            this.advancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonsLayout, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // buttonsLayout
            // 
            resources.ApplyResources(this.buttonsLayout, "buttonsLayout");
            this.buttonsLayout.Controls.Add(this.cancelButton);
            this.buttonsLayout.Controls.Add(this.okButton);
            this.buttonsLayout.Name = "buttonsLayout";
            // 
            // errorInstanceName
            // 
            this.errorInstanceName.ContainerControl = this;
            // 
            // EditModbusDeviceForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditModbusDeviceForm";
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.deviceSettingsLayout.ResumeLayout(false);
            this.deviceSettingsLayout.PerformLayout();
            this.deviceParams0Layout.ResumeLayout(false);
            this.deviceParams0Layout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.commRetries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.destModbusAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.disablingMapping)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.buttonsLayout.ResumeLayout(false);
            this.buttonsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorInstanceName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel deviceParams0Layout;
        private System.Windows.Forms.Label labelDestModbusAddress;
        private Evsatro.Forms.Controls.NumericUpDownExtended destModbusAddress;
        private System.Windows.Forms.Label labelDestIPAddress;
        private iptb.IPTextBox destIPAddress;
        private System.Windows.Forms.Label labelTcpPort;
        private Evsatro.Forms.Controls.NumericUpDownExtended tcpPort;
        private System.Windows.Forms.Label labelDisablingMapping;
        private Evsatro.Forms.Controls.NumericUpDownExtended disablingMapping;
        private System.Windows.Forms.Label labelDisablingMappingRange;
        private System.Windows.Forms.Button advancedButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel buttonsLayout;
        private System.Windows.Forms.Label commTimeoutLabel;
        private System.Windows.Forms.Label commRetriesLabel;
        private Evsatro.Forms.Controls.NumericUpDownExtended commTimeout;
        private Evsatro.Forms.Controls.NumericUpDownExtended commRetries;
        private System.Windows.Forms.TableLayoutPanel deviceSettingsLayout;
        private System.Windows.Forms.Label labelInstanceName;
        private System.Windows.Forms.TextBox instanceName;
        private System.Windows.Forms.ErrorProvider errorInstanceName;
    }
}
