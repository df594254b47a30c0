namespace Evsatro.Forms.ProjectUpdate
{
    public partial class ProjectUpdateForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label lblNewProjectConfiguration;
        private System.Windows.Forms.Label lblDeviceModel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblCurrentProfile;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblCurrentProjectConfiguration;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label blbDeviceModel;
        private System.Windows.Forms.Label lblProfile;
        private System.Windows.Forms.ComboBox cbSelectProfile;
        private System.Windows.Forms.ComboBox cbDeviceModel;
        private System.Windows.Forms.ComboBox cbMasterToolVersion;
        private System.Windows.Forms.Label lblMasterToolVersion;
        private System.Windows.Forms.Label RtsLbl;
        private System.Windows.Forms.Label currentRtsLbl;
        private System.Windows.Forms.Panel currentRtsPl;
        private System.Windows.Forms.Label currentRts;
        private System.Windows.Forms.ComboBox RtsCb;
        private System.Windows.Forms.Button btnApplyUpdate;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectUpdateForm));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblCurrentProfile = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblMasterToolVersion = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblCurrentProjectConfiguration = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.blbDeviceModel = new System.Windows.Forms.Label();
            this.currentRtsLbl = new System.Windows.Forms.Label();
            this.currentRtsPl = new System.Windows.Forms.Panel();
            this.currentRts = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.lblProfile = new System.Windows.Forms.Label();
            this.lblDeviceModel = new System.Windows.Forms.Label();
            this.lblNewProjectConfiguration = new System.Windows.Forms.Label();
            this.cbDeviceModel = new System.Windows.Forms.ComboBox();
            this.cbMasterToolVersion = new System.Windows.Forms.ComboBox();
            this.cbSelectProfile = new System.Windows.Forms.ComboBox();
            this.RtsLbl = new System.Windows.Forms.Label();
            this.RtsCb = new System.Windows.Forms.ComboBox();
            this.btnApplyUpdate = new System.Windows.Forms.Button();
            this.mainLayout.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.currentRtsPl.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.groupBox1, 0, 0);
            this.mainLayout.Controls.Add(this.groupBox2, 1, 0);
            this.mainLayout.Controls.Add(this.btnApplyUpdate, 1, 1);
            this.mainLayout.Name = "mainLayout";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.panel3, 1, 2);
            this.tableLayoutPanel4.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.lblCurrentProjectConfiguration, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.currentRtsLbl, 0, 4);
            this.tableLayoutPanel4.Controls.Add(this.currentRtsPl, 1, 4);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lblCurrentProfile);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.panel3.Name = "panel3";
            // 
            // lblCurrentProfile
            // 
            resources.ApplyResources(this.lblCurrentProfile, "lblCurrentProfile");
            this.lblCurrentProfile.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblCurrentProfile.Name = "lblCurrentProfile";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.lblMasterToolVersion);
            this.panel2.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.panel2.Name = "panel2";
            // 
            // lblMasterToolVersion
            // 
            resources.ApplyResources(this.lblMasterToolVersion, "lblMasterToolVersion");
            this.lblMasterToolVersion.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblMasterToolVersion.Name = "lblMasterToolVersion";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblCurrentProjectConfiguration
            // 
            resources.ApplyResources(this.lblCurrentProjectConfiguration, "lblCurrentProjectConfiguration");
            this.lblCurrentProjectConfiguration.Name = "lblCurrentProjectConfiguration";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.blbDeviceModel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.panel1.Name = "panel1";
            // 
            // blbDeviceModel
            // 
            resources.ApplyResources(this.blbDeviceModel, "blbDeviceModel");
            this.blbDeviceModel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.blbDeviceModel.Name = "blbDeviceModel";
            // 
            // currentRtsLbl
            // 
            resources.ApplyResources(this.currentRtsLbl, "currentRtsLbl");
            this.currentRtsLbl.Name = "currentRtsLbl";
            // 
            // currentRtsPl
            // 
            this.currentRtsPl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.currentRtsPl.Controls.Add(this.currentRts);
            resources.ApplyResources(this.currentRtsPl, "currentRtsPl");
            this.currentRtsPl.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.currentRtsPl.Name = "currentRtsPl";
            // 
            // currentRts
            // 
            resources.ApplyResources(this.currentRts, "currentRts");
            this.currentRts.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.currentRts.Name = "currentRts";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tableLayoutPanel3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.lblProfile, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.lblDeviceModel, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.lblNewProjectConfiguration, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.cbDeviceModel, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.cbMasterToolVersion, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.cbSelectProfile, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.RtsLbl, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.RtsCb, 1, 4);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // lblProfile
            // 
            resources.ApplyResources(this.lblProfile, "lblProfile");
            this.lblProfile.Name = "lblProfile";
            // 
            // lblDeviceModel
            // 
            resources.ApplyResources(this.lblDeviceModel, "lblDeviceModel");
            this.lblDeviceModel.Name = "lblDeviceModel";
            // 
            // lblNewProjectConfiguration
            // 
            resources.ApplyResources(this.lblNewProjectConfiguration, "lblNewProjectConfiguration");
            this.lblNewProjectConfiguration.Name = "lblNewProjectConfiguration";
            // 
            // cbDeviceModel
            // 
            resources.ApplyResources(this.cbDeviceModel, "cbDeviceModel");
            this.cbDeviceModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDeviceModel.FormattingEnabled = true;
            this.cbDeviceModel.Name = "cbDeviceModel";
            this.cbDeviceModel.SelectedIndexChanged += new System.EventHandler(this.OnSelectDeviceChanged);
            // 
            // cbMasterToolVersion
            // 
            resources.ApplyResources(this.cbMasterToolVersion, "cbMasterToolVersion");
            this.cbMasterToolVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMasterToolVersion.FormattingEnabled = true;
            this.cbMasterToolVersion.Name = "cbMasterToolVersion";
            // 
            // cbSelectProfile
            // 
            resources.ApplyResources(this.cbSelectProfile, "cbSelectProfile");
            this.cbSelectProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSelectProfile.DropDownWidth = 119;
            this.cbSelectProfile.FormattingEnabled = true;
            this.cbSelectProfile.Name = "cbSelectProfile";
            // 
            // RtsLbl
            // 
            resources.ApplyResources(this.RtsLbl, "RtsLbl");
            this.RtsLbl.Name = "RtsLbl";
            // 
            // RtsCb
            // 
            resources.ApplyResources(this.RtsCb, "RtsCb");
            this.RtsCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RtsCb.DropDownWidth = 119;
            this.RtsCb.FormattingEnabled = true;
            this.RtsCb.Name = "RtsCb";
            // 
            // btnApplyUpdate
            // 
            resources.ApplyResources(this.btnApplyUpdate, "btnApplyUpdate");
            this.btnApplyUpdate.Name = "btnApplyUpdate";
            this.btnApplyUpdate.UseVisualStyleBackColor = true;
            this.btnApplyUpdate.Click += new System.EventHandler(this.BtnApplyUpdate_Click);
            // 
            // ProjectUpdateForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectUpdateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProjectUpdateForm_KeyDown);
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.currentRtsPl.ResumeLayout(false);
            this.currentRtsPl.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
