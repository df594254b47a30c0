namespace Evsatro.DiagramEditor.Components.Ethernet.ModulePages
{
    partial class EthConnectorControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EthConnectorControl));
            this.MainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.enableConnector = new System.Windows.Forms.CheckBox();
            this.chkIpAutomatic = new System.Windows.Forms.CheckBox();
            this.ClusterIpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ipAddressMethodLabel = new System.Windows.Forms.Label();
            this.ipAddressMethodComBox = new System.Windows.Forms.ComboBox();
            this.EthernetPortParamGrp = new System.Windows.Forms.GroupBox();
            this.EthernetPortParamLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ipAddressPlcBActiveLabel = new System.Windows.Forms.Label();
            this.ipAddressPlcBActive = new iptb.IPTextBox();
            this.ipAddressPlcANonLabel = new System.Windows.Forms.Label();
            this.ipAddressPlcANonActive = new iptb.IPTextBox();
            this.ipAddressPlcBNonActiveLabel = new System.Windows.Forms.Label();
            this.ipAddressPlcBNonActive = new iptb.IPTextBox();
            this.ipAddressLabel = new System.Windows.Forms.Label();
            this.ipAddress = new iptb.IPTextBox();
            this.subnetMaskLabel = new System.Windows.Forms.Label();
            this.subnetMask = new iptb.IPTextBox();
            this.gatewayLabel = new System.Windows.Forms.Label();
            this.gateway = new iptb.IPTextBox();
            this.modeGroup = new System.Windows.Forms.GroupBox();
            this.ModeLayout = new System.Windows.Forms.TableLayoutPanel();
            this.switchRadioButton = new System.Windows.Forms.RadioButton();
            this.nicTeamingRadioButton = new System.Windows.Forms.RadioButton();
            this.normalRadioButton = new System.Windows.Forms.RadioButton();
            this.redundancyGrp = new System.Windows.Forms.GroupBox();
            this.redundancyLayout = new System.Windows.Forms.TableLayoutPanel();
            this.periodTestLabel = new System.Windows.Forms.Label();
            this.retriesTestLabel = new System.Windows.Forms.Label();
            this.switchingLabel = new System.Windows.Forms.Label();
            this.periodTestNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.retriesTestNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.switchingNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.switchGroup = new System.Windows.Forms.GroupBox();
            this.switchLayout = new System.Windows.Forms.TableLayoutPanel();
            this.bridgePriorityCombo = new System.Windows.Forms.ComboBox();
            this.autoPortsPathCost = new System.Windows.Forms.CheckBox();
            this.portsPathCostNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.portsPathCostLabel = new System.Windows.Forms.Label();
            this.txHoldCountNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.txHoldCountLabel = new System.Windows.Forms.Label();
            this.forwardDelayNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.forwardDelayLabel = new System.Windows.Forms.Label();
            this.helloTimeNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.helloTimeLabel = new System.Windows.Forms.Label();
            this.maxAgeNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.maxAgeLabel = new System.Windows.Forms.Label();
            this.bridgePriorityLabel = new System.Windows.Forms.Label();
            this.loopProtectionLabel = new System.Windows.Forms.Label();
            this.loopProtectionCombo = new System.Windows.Forms.ComboBox();
            this.switchoverOnFailureGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.SwitchoverOnFailureCB = new System.Windows.Forms.CheckBox();
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.WarningLabel = new System.Windows.Forms.Label();
            this.WarningLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.MainLayout.SuspendLayout();
            this.ClusterIpLayout.SuspendLayout();
            this.EthernetPortParamGrp.SuspendLayout();
            this.EthernetPortParamLayout.SuspendLayout();
            this.modeGroup.SuspendLayout();
            this.ModeLayout.SuspendLayout();
            this.redundancyGrp.SuspendLayout();
            this.redundancyLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.periodTestNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.retriesTestNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.switchingNud)).BeginInit();
            this.switchGroup.SuspendLayout();
            this.switchLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.portsPathCostNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txHoldCountNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.forwardDelayNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.helloTimeNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxAgeNud)).BeginInit();
            this.switchoverOnFailureGroupBox.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.WarningLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainLayout
            // 
            resources.ApplyResources(this.MainLayout, "MainLayout");
            this.MainLayout.Controls.Add(this.enableConnector, 0, 0);
            this.MainLayout.Controls.Add(this.chkIpAutomatic, 0, 1);
            this.MainLayout.Controls.Add(this.ClusterIpLayout, 0, 2);
            this.MainLayout.Controls.Add(this.EthernetPortParamGrp, 0, 3);
            this.MainLayout.Controls.Add(this.modeGroup, 0, 4);
            this.MainLayout.Controls.Add(this.redundancyGrp, 0, 5);
            this.MainLayout.Controls.Add(this.switchGroup, 0, 6);
            this.MainLayout.Controls.Add(this.switchoverOnFailureGroupBox, 0, 7);
            this.MainLayout.Name = "MainLayout";
            // 
            // enableConnector
            // 
            resources.ApplyResources(this.enableConnector, "enableConnector");
            this.enableConnector.Name = "enableConnector";
            this.enableConnector.UseVisualStyleBackColor = true;
            // 
            // chkIpAutomatic
            // 
            resources.ApplyResources(this.chkIpAutomatic, "chkIpAutomatic");
            this.chkIpAutomatic.Name = "chkIpAutomatic";
            this.chkIpAutomatic.UseVisualStyleBackColor = true;
            // 
            // ClusterIpLayout
            // 
            resources.ApplyResources(this.ClusterIpLayout, "ClusterIpLayout");
            this.ClusterIpLayout.Controls.Add(this.ipAddressMethodLabel, 0, 0);
            this.ClusterIpLayout.Controls.Add(this.ipAddressMethodComBox, 0, 1);
            this.ClusterIpLayout.Name = "ClusterIpLayout";
            // 
            // ipAddressMethodLabel
            // 
            resources.ApplyResources(this.ipAddressMethodLabel, "ipAddressMethodLabel");
            this.ipAddressMethodLabel.Name = "ipAddressMethodLabel";
            // 
            // ipAddressMethodComBox
            // 
            resources.ApplyResources(this.ipAddressMethodComBox, "ipAddressMethodComBox");
            this.ipAddressMethodComBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ipAddressMethodComBox.FormattingEnabled = true;
            this.ipAddressMethodComBox.Name = "ipAddressMethodComBox";
            // 
            // EthernetPortParamGrp
            // 
            resources.ApplyResources(this.EthernetPortParamGrp, "EthernetPortParamGrp");
            this.EthernetPortParamGrp.Controls.Add(this.EthernetPortParamLayout);
            this.EthernetPortParamGrp.Name = "EthernetPortParamGrp";
            this.EthernetPortParamGrp.TabStop = false;
            // 
            // EthernetPortParamLayout
            // 
            resources.ApplyResources(this.EthernetPortParamLayout, "EthernetPortParamLayout");
            this.EthernetPortParamLayout.Controls.Add(this.ipAddressPlcBActiveLabel, 0, 4);
            this.EthernetPortParamLayout.Controls.Add(this.ipAddressPlcBActive, 1, 4);
            this.EthernetPortParamLayout.Controls.Add(this.ipAddressPlcANonLabel, 0, 3);
            this.EthernetPortParamLayout.Controls.Add(this.ipAddressPlcANonActive, 1, 3);
            this.EthernetPortParamLayout.Controls.Add(this.ipAddressPlcBNonActiveLabel, 0, 5);
            this.EthernetPortParamLayout.Controls.Add(this.ipAddressPlcBNonActive, 1, 5);
            this.EthernetPortParamLayout.Controls.Add(this.ipAddressLabel, 0, 1);
            this.EthernetPortParamLayout.Controls.Add(this.ipAddress, 1, 1);
            this.EthernetPortParamLayout.Controls.Add(this.subnetMaskLabel, 0, 6);
            this.EthernetPortParamLayout.Controls.Add(this.subnetMask, 1, 6);
            this.EthernetPortParamLayout.Controls.Add(this.gatewayLabel, 0, 7);
            this.EthernetPortParamLayout.Controls.Add(this.gateway, 1, 7);
            this.EthernetPortParamLayout.Name = "EthernetPortParamLayout";
            // 
            // ipAddressPlcBActiveLabel
            // 
            resources.ApplyResources(this.ipAddressPlcBActiveLabel, "ipAddressPlcBActiveLabel");
            this.ipAddressPlcBActiveLabel.Name = "ipAddressPlcBActiveLabel";
            // 
            // ipAddressPlcBActive
            // 
            resources.ApplyResources(this.ipAddressPlcBActive, "ipAddressPlcBActive");
            this.ipAddressPlcBActive.IpByteArray = new byte[4];
            this.ipAddressPlcBActive.Name = "ipAddressPlcBActive";
            this.ipAddressPlcBActive.ToolTipText = "";
            // 
            // ipAddressPlcANonLabel
            // 
            resources.ApplyResources(this.ipAddressPlcANonLabel, "ipAddressPlcANonLabel");
            this.ipAddressPlcANonLabel.Name = "ipAddressPlcANonLabel";
            // 
            // ipAddressPlcANonActive
            // 
            resources.ApplyResources(this.ipAddressPlcANonActive, "ipAddressPlcANonActive");
            this.ipAddressPlcANonActive.IpByteArray = new byte[4];
            this.ipAddressPlcANonActive.Name = "ipAddressPlcANonActive";
            this.ipAddressPlcANonActive.ToolTipText = "";
            // 
            // ipAddressPlcBNonActiveLabel
            // 
            resources.ApplyResources(this.ipAddressPlcBNonActiveLabel, "ipAddressPlcBNonActiveLabel");
            this.ipAddressPlcBNonActiveLabel.Name = "ipAddressPlcBNonActiveLabel";
            // 
            // ipAddressPlcBNonActive
            // 
            resources.ApplyResources(this.ipAddressPlcBNonActive, "ipAddressPlcBNonActive");
            this.ipAddressPlcBNonActive.IpByteArray = new byte[4];
            this.ipAddressPlcBNonActive.Name = "ipAddressPlcBNonActive";
            this.ipAddressPlcBNonActive.ToolTipText = "";
            // 
            // ipAddressLabel
            // 
            resources.ApplyResources(this.ipAddressLabel, "ipAddressLabel");
            this.ipAddressLabel.Name = "ipAddressLabel";
            // 
            // ipAddress
            // 
            resources.ApplyResources(this.ipAddress, "ipAddress");
            this.ipAddress.IpByteArray = new byte[4];
            this.ipAddress.Name = "ipAddress";
            this.ipAddress.ToolTipText = "";
            // 
            // subnetMaskLabel
            // 
            resources.ApplyResources(this.subnetMaskLabel, "subnetMaskLabel");
            this.subnetMaskLabel.Name = "subnetMaskLabel";
            // 
            // subnetMask
            // 
            resources.ApplyResources(this.subnetMask, "subnetMask");
            this.subnetMask.IpByteArray = new byte[4];
            this.subnetMask.Name = "subnetMask";
            this.subnetMask.ToolTipText = "";
            // 
            // gatewayLabel
            // 
            resources.ApplyResources(this.gatewayLabel, "gatewayLabel");
            this.gatewayLabel.Name = "gatewayLabel";
            // 
            // gateway
            // 
            resources.ApplyResources(this.gateway, "gateway");
            this.gateway.IpByteArray = new byte[4];
            this.gateway.Name = "gateway";
            this.gateway.ToolTipText = "";
            // 
            // modeGroup
            // 
            resources.ApplyResources(this.modeGroup, "modeGroup");
            this.modeGroup.Controls.Add(this.ModeLayout);
            this.modeGroup.Name = "modeGroup";
            this.modeGroup.TabStop = false;
            // 
            // ModeLayout
            // 
            resources.ApplyResources(this.ModeLayout, "ModeLayout");
            this.ModeLayout.Controls.Add(this.switchRadioButton, 2, 0);
            this.ModeLayout.Controls.Add(this.nicTeamingRadioButton, 1, 0);
            this.ModeLayout.Controls.Add(this.normalRadioButton, 0, 0);
            this.ModeLayout.Name = "ModeLayout";
            // 
            // switchRadioButton
            // 
            resources.ApplyResources(this.switchRadioButton, "switchRadioButton");
            this.switchRadioButton.Name = "switchRadioButton";
            this.switchRadioButton.UseVisualStyleBackColor = true;
            // 
            // nicTeamingRadioButton
            // 
            resources.ApplyResources(this.nicTeamingRadioButton, "nicTeamingRadioButton");
            this.nicTeamingRadioButton.Name = "nicTeamingRadioButton";
            this.nicTeamingRadioButton.UseVisualStyleBackColor = true;
            // 
            // normalRadioButton
            // 
            resources.ApplyResources(this.normalRadioButton, "normalRadioButton");
            this.normalRadioButton.Checked = true;
            this.normalRadioButton.Name = "normalRadioButton";
            this.normalRadioButton.TabStop = true;
            this.normalRadioButton.UseVisualStyleBackColor = true;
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
            this.bridgePriorityCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            this.loopProtectionCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // WarningLabel
            // 
            resources.ApplyResources(this.WarningLabel, "WarningLabel");
            this.WarningLabel.Name = "WarningLabel";
            // 
            // WarningLayout
            // 
            resources.ApplyResources(this.WarningLayout, "WarningLayout");
            this.WarningLayout.BackColor = System.Drawing.SystemColors.ControlDark;
            this.WarningLayout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.WarningLayout.Controls.Add(this.WarningLabel);
            this.WarningLayout.Name = "WarningLayout";
            // 
            // EthConnectorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.WarningLayout);
            this.Controls.Add(this.MainLayout);
            this.Name = "EthConnectorControl";
            this.MainLayout.ResumeLayout(false);
            this.MainLayout.PerformLayout();
            this.ClusterIpLayout.ResumeLayout(false);
            this.ClusterIpLayout.PerformLayout();
            this.EthernetPortParamGrp.ResumeLayout(false);
            this.EthernetPortParamGrp.PerformLayout();
            this.EthernetPortParamLayout.ResumeLayout(false);
            this.EthernetPortParamLayout.PerformLayout();
            this.modeGroup.ResumeLayout(false);
            this.modeGroup.PerformLayout();
            this.ModeLayout.ResumeLayout(false);
            this.ModeLayout.PerformLayout();
            this.redundancyGrp.ResumeLayout(false);
            this.redundancyGrp.PerformLayout();
            this.redundancyLayout.ResumeLayout(false);
            this.redundancyLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.periodTestNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.retriesTestNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.switchingNud)).EndInit();
            this.switchGroup.ResumeLayout(false);
            this.switchGroup.PerformLayout();
            this.switchLayout.ResumeLayout(false);
            this.switchLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.portsPathCostNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txHoldCountNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.forwardDelayNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.helloTimeNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxAgeNud)).EndInit();
            this.switchoverOnFailureGroupBox.ResumeLayout(false);
            this.switchoverOnFailureGroupBox.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.WarningLayout.ResumeLayout(false);
            this.WarningLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel MainLayout;
        private System.Windows.Forms.CheckBox enableConnector;
        private System.Windows.Forms.CheckBox chkIpAutomatic;
        private System.Windows.Forms.TableLayoutPanel ClusterIpLayout;
        private System.Windows.Forms.Label ipAddressMethodLabel;
        private System.Windows.Forms.ComboBox ipAddressMethodComBox;
        public System.Windows.Forms.GroupBox EthernetPortParamGrp;
        private System.Windows.Forms.TableLayoutPanel EthernetPortParamLayout;
        private System.Windows.Forms.Label ipAddressPlcBActiveLabel;
        private iptb.IPTextBox ipAddressPlcBActive;
        private System.Windows.Forms.Label ipAddressPlcANonLabel;
        private iptb.IPTextBox ipAddressPlcANonActive;
        private System.Windows.Forms.Label ipAddressPlcBNonActiveLabel;
        private iptb.IPTextBox ipAddressPlcBNonActive;
        private System.Windows.Forms.Label ipAddressLabel;
        private iptb.IPTextBox ipAddress;
        private System.Windows.Forms.Label subnetMaskLabel;
        private iptb.IPTextBox subnetMask;
        private System.Windows.Forms.Label gatewayLabel;
        private iptb.IPTextBox gateway;
        private System.Windows.Forms.GroupBox modeGroup;
        private System.Windows.Forms.RadioButton normalRadioButton;
        private System.Windows.Forms.RadioButton nicTeamingRadioButton;
        private System.Windows.Forms.RadioButton switchRadioButton;
        private System.Windows.Forms.GroupBox redundancyGrp;
        private System.Windows.Forms.TableLayoutPanel redundancyLayout;
        private System.Windows.Forms.Label periodTestLabel;
        private System.Windows.Forms.Label retriesTestLabel;
        private System.Windows.Forms.Label switchingLabel;
        private UtilityUI.Controls.NumericUpDownExtended periodTestNud;
        private UtilityUI.Controls.NumericUpDownExtended retriesTestNud;
        private UtilityUI.Controls.NumericUpDownExtended switchingNud;
        private System.Windows.Forms.GroupBox switchGroup;
        private System.Windows.Forms.TableLayoutPanel switchLayout;
        private System.Windows.Forms.ComboBox bridgePriorityCombo;
        private System.Windows.Forms.CheckBox autoPortsPathCost;
        private UtilityUI.Controls.NumericUpDownExtended portsPathCostNud;
        private System.Windows.Forms.Label portsPathCostLabel;
        private UtilityUI.Controls.NumericUpDownExtended txHoldCountNud;
        private System.Windows.Forms.Label txHoldCountLabel;
        private UtilityUI.Controls.NumericUpDownExtended forwardDelayNud;
        private System.Windows.Forms.Label forwardDelayLabel;
        private UtilityUI.Controls.NumericUpDownExtended helloTimeNud;
        private System.Windows.Forms.Label helloTimeLabel;
        private UtilityUI.Controls.NumericUpDownExtended maxAgeNud;
        private System.Windows.Forms.Label maxAgeLabel;
        private System.Windows.Forms.Label bridgePriorityLabel;
        private System.Windows.Forms.Label loopProtectionLabel;
        private System.Windows.Forms.ComboBox loopProtectionCombo;
        private System.Windows.Forms.GroupBox switchoverOnFailureGroupBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox SwitchoverOnFailureCB;
        private System.Windows.Forms.TableLayoutPanel ModeLayout;
        internal System.Windows.Forms.ErrorProvider ErrorProvider;
        private System.Windows.Forms.FlowLayoutPanel WarningLayout;
        private System.Windows.Forms.Label WarningLabel;
    }
}
