namespace Evsatro.Forms.ModulePages.CPU
{
    partial class CpuSynchronismControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox SntpConfigurationGroup;
        private System.Windows.Forms.TableLayoutPanel sntpConfigurationLayout;
        private System.Windows.Forms.Label lblTimeZone;
        private System.Windows.Forms.Label lblSntpMinError;
        private System.Windows.Forms.Label lblSntpPeriod;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudSntpPeriod;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudSntpMinError;
        private System.Windows.Forms.Label lblSntpFirstServer;
        private System.Windows.Forms.Label lblSntpSecondServer;
        private iptb.IPTextBox ipTextBox2;
        private iptb.IPTextBox iptbSntpFirstServer;
        private Evsatro.Forms.Controls.NumericUpDownExtended minInterframeSilenseNud;
        private System.Windows.Forms.ErrorProvider epIps;
        private tztb.TZTextBox tzTextBox2;
        private tztb.TZTextBox tzTimeZone;
        private System.Windows.Forms.CheckBox chkEnableSntp;
        private System.Windows.Forms.GroupBox GeneralConfigurationGroup;
        private System.Windows.Forms.TableLayoutPanel generalConfigurationLayout;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuSynchronismControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.SntpConfigurationGroup = new System.Windows.Forms.GroupBox();
            this.sntpConfigurationLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ipTextBox2 = new iptb.IPTextBox();
            this.nudSntpMinError = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.lblSntpSecondServer = new System.Windows.Forms.Label();
            this.lblSntpFirstServer = new System.Windows.Forms.Label();
            this.nudSntpPeriod = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.lblSntpMinError = new System.Windows.Forms.Label();
            this.lblSntpPeriod = new System.Windows.Forms.Label();
            this.chkEnableSntp = new System.Windows.Forms.CheckBox();
            this.iptbSntpFirstServer = new iptb.IPTextBox();
            this.GeneralConfigurationGroup = new System.Windows.Forms.GroupBox();
            this.generalConfigurationLayout = new System.Windows.Forms.TableLayoutPanel();
            this.tzTimeZone = new tztb.TZTextBox();
            this.lblTimeZone = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.epIps = new System.Windows.Forms.ErrorProvider(this.components);
            this.tzTextBox2 = new tztb.TZTextBox();
            this.minInterframeSilenseNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.mainLayout.SuspendLayout();
            this.SntpConfigurationGroup.SuspendLayout();
            this.sntpConfigurationLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSntpMinError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSntpPeriod)).BeginInit();
            this.GeneralConfigurationGroup.SuspendLayout();
            this.generalConfigurationLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epIps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minInterframeSilenseNud)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.SntpConfigurationGroup, 0, 1);
            this.mainLayout.Controls.Add(this.GeneralConfigurationGroup, 0, 0);
            this.mainLayout.Name = "mainLayout";
            // 
            // SntpConfigurationGroup
            // 
            resources.ApplyResources(this.SntpConfigurationGroup, "SntpConfigurationGroup");
            this.SntpConfigurationGroup.Controls.Add(this.sntpConfigurationLayout);
            this.SntpConfigurationGroup.Name = "SntpConfigurationGroup";
            this.SntpConfigurationGroup.TabStop = false;
            // 
            // sntpConfigurationLayout
            // 
            resources.ApplyResources(this.sntpConfigurationLayout, "sntpConfigurationLayout");
            this.sntpConfigurationLayout.Controls.Add(this.ipTextBox2, 1, 4);
            this.sntpConfigurationLayout.Controls.Add(this.nudSntpMinError, 1, 2);
            this.sntpConfigurationLayout.Controls.Add(this.lblSntpSecondServer, 0, 4);
            this.sntpConfigurationLayout.Controls.Add(this.lblSntpFirstServer, 0, 3);
            this.sntpConfigurationLayout.Controls.Add(this.nudSntpPeriod, 1, 1);
            this.sntpConfigurationLayout.Controls.Add(this.lblSntpMinError, 0, 2);
            this.sntpConfigurationLayout.Controls.Add(this.lblSntpPeriod, 0, 1);
            this.sntpConfigurationLayout.Controls.Add(this.chkEnableSntp, 0, 0);
            this.sntpConfigurationLayout.Controls.Add(this.iptbSntpFirstServer, 1, 3);
            this.sntpConfigurationLayout.Name = "sntpConfigurationLayout";
            // 
            // ipTextBox2
            // 
            resources.ApplyResources(this.ipTextBox2, "ipTextBox2");
            this.ipTextBox2.IpByteArray = new byte[4];
            this.ipTextBox2.Name = "ipTextBox2";
            this.ipTextBox2.ToolTipText = "";
            // 
            // nudSntpMinError
            // 
            resources.ApplyResources(this.nudSntpMinError, "nudSntpMinError");
            this.nudSntpMinError.Name = "nudSntpMinError";
            // 
            // lblSntpSecondServer
            // 
            resources.ApplyResources(this.lblSntpSecondServer, "lblSntpSecondServer");
            this.lblSntpSecondServer.Name = "lblSntpSecondServer";
            // 
            // lblSntpFirstServer
            // 
            resources.ApplyResources(this.lblSntpFirstServer, "lblSntpFirstServer");
            this.lblSntpFirstServer.Name = "lblSntpFirstServer";
            // 
            // nudSntpPeriod
            // 
            resources.ApplyResources(this.nudSntpPeriod, "nudSntpPeriod");
            this.nudSntpPeriod.Name = "nudSntpPeriod";
            // 
            // lblSntpMinError
            // 
            resources.ApplyResources(this.lblSntpMinError, "lblSntpMinError");
            this.lblSntpMinError.Name = "lblSntpMinError";
            // 
            // lblSntpPeriod
            // 
            resources.ApplyResources(this.lblSntpPeriod, "lblSntpPeriod");
            this.lblSntpPeriod.Name = "lblSntpPeriod";
            // 
            // chkEnableSntp
            // 
            resources.ApplyResources(this.chkEnableSntp, "chkEnableSntp");
            this.sntpConfigurationLayout.SetColumnSpan(this.chkEnableSntp, 2);
            this.chkEnableSntp.Name = "chkEnableSntp";
            this.chkEnableSntp.UseVisualStyleBackColor = true;
            // 
            // iptbSntpFirstServer
            // 
            resources.ApplyResources(this.iptbSntpFirstServer, "iptbSntpFirstServer");
            this.iptbSntpFirstServer.IpByteArray = new byte[4];
            this.iptbSntpFirstServer.Name = "iptbSntpFirstServer";
            this.iptbSntpFirstServer.ToolTipText = "";
            // 
            // GeneralConfigurationGroup
            // 
            resources.ApplyResources(this.GeneralConfigurationGroup, "GeneralConfigurationGroup");
            this.GeneralConfigurationGroup.Controls.Add(this.generalConfigurationLayout);
            this.GeneralConfigurationGroup.Name = "GeneralConfigurationGroup";
            this.GeneralConfigurationGroup.TabStop = false;
            // 
            // generalConfigurationLayout
            // 
            resources.ApplyResources(this.generalConfigurationLayout, "generalConfigurationLayout");
            this.generalConfigurationLayout.Controls.Add(this.tzTimeZone, 1, 0);
            this.generalConfigurationLayout.Controls.Add(this.lblTimeZone, 0, 0);
            this.generalConfigurationLayout.Name = "generalConfigurationLayout";
            // 
            // tzTimeZone
            // 
            resources.ApplyResources(this.tzTimeZone, "tzTimeZone");
            this.epIps.SetIconAlignment(this.tzTimeZone, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tzTimeZone.IconAlignment"))));
            this.tzTimeZone.Name = "tzTimeZone";
            this.tzTimeZone.ToolTipText = "";
            this.tzTimeZone.TZStringArray = new string[] { "00", "00" };
            // 
            // lblTimeZone
            // 
            resources.ApplyResources(this.lblTimeZone, "lblTimeZone");
            this.lblTimeZone.Name = "lblTimeZone";
            // 
            // epIps
            // 
            this.epIps.ContainerControl = this;
            // 
            // tzTextBox2
            // 
            resources.ApplyResources(this.tzTextBox2, "tzTextBox2");
            this.epIps.SetIconAlignment(this.tzTextBox2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tzTextBox2.IconAlignment"))));
            this.tzTextBox2.Name = "tzTextBox2";
            this.tzTextBox2.ToolTipText = "";
            this.tzTextBox2.TZStringArray = new string[] { "00", "00" };
            // 
            // minInterframeSilenseNud
            // 
            resources.ApplyResources(this.minInterframeSilenseNud, "minInterframeSilenseNud");
            this.minInterframeSilenseNud.Name = "minInterframeSilenseNud";
            // 
            // CpuSynchronismControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "CpuSynchronismControl";
            this.Load += new System.EventHandler(this.OnLoad);
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.SntpConfigurationGroup.ResumeLayout(false);
            this.SntpConfigurationGroup.PerformLayout();
            this.sntpConfigurationLayout.ResumeLayout(false);
            this.sntpConfigurationLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSntpMinError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSntpPeriod)).EndInit();
            this.GeneralConfigurationGroup.ResumeLayout(false);
            this.GeneralConfigurationGroup.PerformLayout();
            this.generalConfigurationLayout.ResumeLayout(false);
            this.generalConfigurationLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epIps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minInterframeSilenseNud)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
