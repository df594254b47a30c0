namespace Evsatro.Forms.OPCConfig
{
    public partial class OPCConfigForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox gbPlc;
        private System.Windows.Forms.TableLayoutPanel gbPlcLayout;
        public iptb.IPTextBox tbIpAddressPlcA;
        public iptb.IPTextBox tbIpAddressPlcB;
        private System.Windows.Forms.Label lblIpAddressPlcA;
        private System.Windows.Forms.Label lblIpAddressPlcB;
        public System.Windows.Forms.CheckBox cbRedundancy;
        public iptb.IPTextBox tbIpAddress;
        private System.Windows.Forms.Label lblPort;
        public Evsatro.Forms.Controls.NumericUpDownExtended nudPort;
        private System.Windows.Forms.Label lblIpAddress;
        public System.Windows.Forms.TextBox tbNamePlc;
        public iptb.IPTextBox tbIpAddressPlc;
        public System.Windows.Forms.ComboBox nudPortPlc;
        public System.Windows.Forms.TextBox tbDescriptionPlc;
        private System.Windows.Forms.Label lblPortPlc;
        private System.Windows.Forms.Label lblIpAddressPlc;
        private System.Windows.Forms.Label lblNamePlc;
        private System.Windows.Forms.Label lblDescriptionPlc;
        public System.Windows.Forms.CheckBox cbUseTcpIp;
        private System.Windows.Forms.GroupBox gbPLCs;
        public System.Windows.Forms.ListBox lbPlcs;
        private System.Windows.Forms.FlowLayoutPanel buttonsLayout;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.FlowLayoutPanel formsButtonsLayout;
        public System.Windows.Forms.Button btnNewPLC;
        public System.Windows.Forms.Button btnReadConfig;
        private System.Windows.Forms.ErrorProvider errorProvider;
        public System.Windows.Forms.CheckBox cbGatewayEmbedded;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OPCConfigForm));
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.gbPlc = new System.Windows.Forms.GroupBox();
            this.gbPlcLayout = new System.Windows.Forms.TableLayoutPanel();
            this.cbGatewayEmbedded = new System.Windows.Forms.CheckBox();
            this.tbIpAddressPlcA = new iptb.IPTextBox();
            this.tbIpAddressPlcB = new iptb.IPTextBox();
            this.lblIpAddressPlcA = new System.Windows.Forms.Label();
            this.lblIpAddressPlcB = new System.Windows.Forms.Label();
            this.cbRedundancy = new System.Windows.Forms.CheckBox();
            this.tbIpAddress = new iptb.IPTextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.nudPort = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.lblIpAddress = new System.Windows.Forms.Label();
            this.tbNamePlc = new System.Windows.Forms.TextBox();
            this.tbIpAddressPlc = new iptb.IPTextBox();
            this.nudPortPlc = new System.Windows.Forms.ComboBox();
            this.tbDescriptionPlc = new System.Windows.Forms.TextBox();
            this.lblPortPlc = new System.Windows.Forms.Label();
            this.lblIpAddressPlc = new System.Windows.Forms.Label();
            this.lblNamePlc = new System.Windows.Forms.Label();
            this.lblDescriptionPlc = new System.Windows.Forms.Label();
            this.cbUseTcpIp = new System.Windows.Forms.CheckBox();
            this.gbPLCs = new System.Windows.Forms.GroupBox();
            this.lbPlcs = new System.Windows.Forms.ListBox();
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.buttonsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.formsButtonsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.btnReadConfig = new System.Windows.Forms.Button();
            this.btnNewPLC = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.layoutPanel.SuspendLayout();
            this.gbPlc.SuspendLayout();
            this.gbPlcLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.gbPLCs.SuspendLayout();
            this.mainLayout.SuspendLayout();
            this.buttonsLayout.SuspendLayout();
            this.formsButtonsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutPanel
            // 
            resources.ApplyResources(this.layoutPanel, "layoutPanel");
            this.mainLayout.SetColumnSpan(this.layoutPanel, 2);
            this.layoutPanel.Controls.Add(this.gbPlc, 0, 0);
            this.layoutPanel.Controls.Add(this.gbPLCs, 0, 0);
            this.layoutPanel.Name = "layoutPanel";
            // 
            // gbPlc
            // 
            resources.ApplyResources(this.gbPlc, "gbPlc");
            this.gbPlc.Controls.Add(this.gbPlcLayout);
            this.gbPlc.Name = "gbPlc";
            this.gbPlc.TabStop = false;
            // 
            // gbPlcLayout
            // 
            resources.ApplyResources(this.gbPlcLayout, "gbPlcLayout");
            this.gbPlcLayout.Controls.Add(this.cbGatewayEmbedded, 0, 1);
            this.gbPlcLayout.Controls.Add(this.tbIpAddressPlcA, 1, 9);
            this.gbPlcLayout.Controls.Add(this.tbIpAddressPlcB, 1, 10);
            this.gbPlcLayout.Controls.Add(this.lblIpAddressPlcA, 0, 9);
            this.gbPlcLayout.Controls.Add(this.lblIpAddressPlcB, 0, 10);
            this.gbPlcLayout.Controls.Add(this.cbRedundancy, 0, 4);
            this.gbPlcLayout.Controls.Add(this.tbIpAddress, 1, 2);
            this.gbPlcLayout.Controls.Add(this.lblPort, 0, 3);
            this.gbPlcLayout.Controls.Add(this.nudPort, 1, 3);
            this.gbPlcLayout.Controls.Add(this.lblIpAddress, 0, 2);
            this.gbPlcLayout.Controls.Add(this.tbNamePlc, 1, 7);
            this.gbPlcLayout.Controls.Add(this.tbIpAddressPlc, 1, 8);
            this.gbPlcLayout.Controls.Add(this.nudPortPlc, 1, 11);
            this.gbPlcLayout.Controls.Add(this.tbDescriptionPlc, 1, 0);
            this.gbPlcLayout.Controls.Add(this.lblPortPlc, 0, 11);
            this.gbPlcLayout.Controls.Add(this.lblIpAddressPlc, 0, 8);
            this.gbPlcLayout.Controls.Add(this.lblNamePlc, 0, 7);
            this.gbPlcLayout.Controls.Add(this.lblDescriptionPlc, 0, 0);
            this.gbPlcLayout.Controls.Add(this.cbUseTcpIp, 0, 5);
            this.gbPlcLayout.Name = "gbPlcLayout";
            // 
            // cbGatewayEmbedded
            // 
            resources.ApplyResources(this.cbGatewayEmbedded, "cbGatewayEmbedded");
            this.gbPlcLayout.SetColumnSpan(this.cbGatewayEmbedded, 2);
            this.cbGatewayEmbedded.Name = "cbGatewayEmbedded";
            this.cbGatewayEmbedded.UseVisualStyleBackColor = true;
            this.cbGatewayEmbedded.CheckedChanged += new System.EventHandler(this.CbGatewayEmbedded_CheckedChanged);
            // 
            // tbIpAddressPlcA
            // 
            resources.ApplyResources(this.tbIpAddressPlcA, "tbIpAddressPlcA");
            this.tbIpAddressPlcA.IpByteArray = new byte[4];
            this.tbIpAddressPlcA.Name = "tbIpAddressPlcA";
            this.tbIpAddressPlcA.ToolTipText = "";
            // 
            // tbIpAddressPlcB
            // 
            resources.ApplyResources(this.tbIpAddressPlcB, "tbIpAddressPlcB");
            this.tbIpAddressPlcB.IpByteArray = new byte[4];
            this.tbIpAddressPlcB.Name = "tbIpAddressPlcB";
            this.tbIpAddressPlcB.ToolTipText = "";
            // 
            // lblIpAddressPlcA
            // 
            resources.ApplyResources(this.lblIpAddressPlcA, "lblIpAddressPlcA");
            this.lblIpAddressPlcA.Name = "lblIpAddressPlcA";
            // 
            // lblIpAddressPlcB
            // 
            resources.ApplyResources(this.lblIpAddressPlcB, "lblIpAddressPlcB");
            this.lblIpAddressPlcB.Name = "lblIpAddressPlcB";
            // 
            // cbRedundancy
            // 
            resources.ApplyResources(this.cbRedundancy, "cbRedundancy");
            this.cbRedundancy.Name = "cbRedundancy";
            this.cbRedundancy.UseVisualStyleBackColor = true;
            this.cbRedundancy.CheckedChanged += new System.EventHandler(this.CbRedundancy_CheckedChanged);
            // 
            // tbIpAddress
            // 
            resources.ApplyResources(this.tbIpAddress, "tbIpAddress");
            this.tbIpAddress.IpByteArray = new byte[4];
            this.tbIpAddress.Name = "tbIpAddress";
            this.tbIpAddress.ToolTipText = "";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // nudPort
            // 
            resources.ApplyResources(this.nudPort, "nudPort");
            this.nudPort.Maximum = new decimal(new int[] { 65534, 0, 0, 0 });
            this.nudPort.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.nudPort.Name = "nudPort";
            this.nudPort.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // lblIpAddress
            // 
            resources.ApplyResources(this.lblIpAddress, "lblIpAddress");
            this.lblIpAddress.Name = "lblIpAddress";
            // 
            // tbNamePlc
            // 
            resources.ApplyResources(this.tbNamePlc, "tbNamePlc");
            this.tbNamePlc.Name = "tbNamePlc";
            // 
            // tbIpAddressPlc
            // 
            resources.ApplyResources(this.tbIpAddressPlc, "tbIpAddressPlc");
            this.tbIpAddressPlc.IpByteArray = new byte[4];
            this.tbIpAddressPlc.Name = "tbIpAddressPlc";
            this.tbIpAddressPlc.ToolTipText = "";
            // 
            // nudPortPlc
            // 
            resources.ApplyResources(this.nudPortPlc, "nudPortPlc");
            this.nudPortPlc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nudPortPlc.Items.AddRange(new object[] {
                resources.GetString("nudPortPlc.Items"),
                resources.GetString("nudPortPlc.Items1")});
            this.nudPortPlc.Name = "nudPortPlc";
            // 
            // tbDescriptionPlc
            // 
            resources.ApplyResources(this.tbDescriptionPlc, "tbDescriptionPlc");
            this.tbDescriptionPlc.Name = "tbDescriptionPlc";
            this.tbDescriptionPlc.Leave += new System.EventHandler(this.TbDescriptionPlc_Leave);
            // 
            // lblPortPlc
            // 
            resources.ApplyResources(this.lblPortPlc, "lblPortPlc");
            this.lblPortPlc.Name = "lblPortPlc";
            // 
            // lblIpAddressPlc
            // 
            resources.ApplyResources(this.lblIpAddressPlc, "lblIpAddressPlc");
            this.lblIpAddressPlc.Name = "lblIpAddressPlc";
            // 
            // lblNamePlc
            // 
            resources.ApplyResources(this.lblNamePlc, "lblNamePlc");
            this.lblNamePlc.Name = "lblNamePlc";
            // 
            // lblDescriptionPlc
            // 
            resources.ApplyResources(this.lblDescriptionPlc, "lblDescriptionPlc");
            this.lblDescriptionPlc.Name = "lblDescriptionPlc";
            // 
            // cbUseTcpIp
            // 
            resources.ApplyResources(this.cbUseTcpIp, "cbUseTcpIp");
            this.cbUseTcpIp.Checked = true;
            this.cbUseTcpIp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbUseTcpIp.Name = "cbUseTcpIp";
            this.cbUseTcpIp.UseVisualStyleBackColor = true;
            this.cbUseTcpIp.CheckedChanged += new System.EventHandler(this.CbUseTcpIp_CheckedChanged);
            // 
            // gbPLCs
            // 
            this.gbPLCs.Controls.Add(this.lbPlcs);
            resources.ApplyResources(this.gbPLCs, "gbPLCs");
            this.gbPLCs.Name = "gbPLCs";
            this.gbPLCs.TabStop = false;
            // 
            // lbPlcs
            // 
            resources.ApplyResources(this.lbPlcs, "lbPlcs");
            this.lbPlcs.FormattingEnabled = true;
            this.lbPlcs.Name = "lbPlcs";
            this.lbPlcs.SelectedIndexChanged += new System.EventHandler(this.LbPlcsSelectIndexChanged);
            this.lbPlcs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LbPlcsKeyDown);
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.layoutPanel, 0, 0);
            this.mainLayout.Controls.Add(this.buttonsLayout, 1, 1);
            this.mainLayout.Controls.Add(this.formsButtonsLayout, 0, 1);
            this.mainLayout.Name = "mainLayout";
            // 
            // buttonsLayout
            // 
            resources.ApplyResources(this.buttonsLayout, "buttonsLayout");
            this.buttonsLayout.Controls.Add(this.btnCancel);
            this.buttonsLayout.Controls.Add(this.btnOk);
            this.buttonsLayout.Name = "buttonsLayout";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.BtnOk_Click);
            // 
            // formsButtonsLayout
            // 
            resources.ApplyResources(this.formsButtonsLayout, "formsButtonsLayout");
            this.formsButtonsLayout.Controls.Add(this.btnReadConfig);
            this.formsButtonsLayout.Controls.Add(this.btnNewPLC);
            this.formsButtonsLayout.Name = "formsButtonsLayout";
            // 
            // btnReadConfig
            // 
            resources.ApplyResources(this.btnReadConfig, "btnReadConfig");
            this.btnReadConfig.Name = "btnReadConfig";
            this.btnReadConfig.UseVisualStyleBackColor = true;
            this.btnReadConfig.Click += new System.EventHandler(this.BtnReadConfigClick);
            // 
            // btnNewPLC
            // 
            resources.ApplyResources(this.btnNewPLC, "btnNewPLC");
            this.btnNewPLC.Name = "btnNewPLC";
            this.btnNewPLC.UseVisualStyleBackColor = true;
            this.btnNewPLC.Click += new System.EventHandler(this.BtnNewPlcClick);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // OPCConfigForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OPCConfigForm";
            this.ShowInTaskbar = false;
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.gbPlc.ResumeLayout(false);
            this.gbPlc.PerformLayout();
            this.gbPlcLayout.ResumeLayout(false);
            this.gbPlcLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.gbPLCs.ResumeLayout(false);
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.buttonsLayout.ResumeLayout(false);
            this.buttonsLayout.PerformLayout();
            this.formsButtonsLayout.ResumeLayout(false);
            this.formsButtonsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
