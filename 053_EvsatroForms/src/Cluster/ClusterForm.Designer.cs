namespace Evsatro.Forms.Cluster
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using Evsatro.Forms.Controls;
    using Evsatro.Forms.Properties;

    partial class ClusterForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        #pragma warning disable 114
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClusterForm));
            this.cbOptionPLC = new ComboBox();
            this.groupBox2 = new GroupBox();
            this.ipTBSubNet = new iptb.IPTextBox();
            this.btnWritePLC = new Button();
            this.groupBox3 = new GroupBox();
            this.btnWriteProject = new Button();
            this.cbOtionProject = new ComboBox();
            this.groupBox4 = new GroupBox();
            this.buttonOK = new Button();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbOptionPLC
            // 
            this.cbOptionPLC.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbOptionPLC.FormattingEnabled = true;
            this.cbOptionPLC.Items.AddRange(new object[] {
            resources.GetString("cbOptionPLC.Items"),
            resources.GetString("cbOptionPLC.Items1"),
            resources.GetString("cbOptionPLC.Items2")});
            resources.ApplyResources(this.cbOptionPLC, "cbOptionPLC");
            this.cbOptionPLC.Name = "cbOptionPLC";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ipTBSubNet);
            this.groupBox2.Controls.Add(this.btnWritePLC);
            this.groupBox2.Controls.Add(this.cbOptionPLC);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // ipTBSubNet
            // 
            resources.ApplyResources(this.ipTBSubNet, "ipTBSubNet");
            this.ipTBSubNet.Name = "ipTBSubNet";
            this.ipTBSubNet.ToolTipText = "";
            this.ipTBSubNet.Validated += new System.EventHandler(this.IpTBSubNet_Validated);

            // 
            // btnWritePLC
            // 
            resources.ApplyResources(this.btnWritePLC, "btnWritePLC");
            this.btnWritePLC.Name = "btnWritePLC";
            this.btnWritePLC.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnWriteProject);
            this.groupBox3.Controls.Add(this.cbOtionProject);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // btnWriteProject
            // 
            resources.ApplyResources(this.btnWriteProject, "btnWriteProject");
            this.btnWriteProject.Name = "btnWriteProject";
            this.btnWriteProject.UseVisualStyleBackColor = true;
            // 
            // cbOtionProject
            // 
            this.cbOtionProject.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbOtionProject.FormattingEnabled = true;
            this.cbOtionProject.Items.AddRange(new object[] {
            resources.GetString("cbOtionProject.Items"),
            resources.GetString("cbOtionProject.Items1")});
            resources.ApplyResources(this.cbOtionProject, "cbOtionProject");
            this.cbOtionProject.Name = "cbOtionProject";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // ClusterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClusterForm";
            this.ShowInTaskbar = false;
            this.KeyDown += new KeyEventHandler(this.ClusterForm_KeyDown);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #pragma warning restore 114

        #endregion

        public  Button btnWriteProject;
        protected Button buttonOK;
        public  Button btnWritePLC;
        public ComboBox cbOptionPLC;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        public ComboBox cbOtionProject;
        private GroupBox groupBox4;
        public iptb.IPTextBox ipTBSubNet;
    }
}
