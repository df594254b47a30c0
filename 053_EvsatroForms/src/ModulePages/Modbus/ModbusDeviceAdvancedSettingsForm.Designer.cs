namespace Evsatro.Forms.ModulePages.Modbus
{
    partial class ModbusDeviceAdvancedSettingsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusDeviceAdvancedSettingsForm));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.buttonsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.connectionTimeoutGroup = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelTimeoutGroup = new System.Windows.Forms.TableLayoutPanel();
            this.radioClosedAfterTime = new System.Windows.Forms.RadioButton();
            this.radioClosedAtEnd = new System.Windows.Forms.RadioButton();
            this.radioTimeoutNeverClosed = new System.Windows.Forms.RadioButton();
            this.advancedSettingsGroup = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelMaxReq = new System.Windows.Forms.Label();
            this.labelTimeOut = new System.Windows.Forms.Label();
            this.connectionTimeout = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.maxReq = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.timeOut = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.mainLayout.SuspendLayout();
            this.buttonsLayout.SuspendLayout();
            this.connectionTimeoutGroup.SuspendLayout();
            this.tableLayoutPanelTimeoutGroup.SuspendLayout();
            this.advancedSettingsGroup.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.connectionTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxReq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeOut)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.buttonsLayout, 0, 2);
            this.mainLayout.Controls.Add(this.connectionTimeoutGroup, 0, 1);
            this.mainLayout.Controls.Add(this.advancedSettingsGroup, 0, 0);
            this.mainLayout.Name = "mainLayout";
            // 
            // buttonsLayout
            // 
            resources.ApplyResources(this.buttonsLayout, "buttonsLayout");
            this.buttonsLayout.Controls.Add(this.cancelButton);
            this.buttonsLayout.Controls.Add(this.okButton);
            this.buttonsLayout.Name = "buttonsLayout";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // connectionTimeoutGroup
            // 
            resources.ApplyResources(this.connectionTimeoutGroup, "connectionTimeoutGroup");
            this.connectionTimeoutGroup.Controls.Add(this.tableLayoutPanelTimeoutGroup);
            this.connectionTimeoutGroup.Name = "connectionTimeoutGroup";
            this.connectionTimeoutGroup.TabStop = false;
            // 
            // tableLayoutPanelTimeoutGroup
            // 
            resources.ApplyResources(this.tableLayoutPanelTimeoutGroup, "tableLayoutPanelTimeoutGroup");
            this.tableLayoutPanelTimeoutGroup.Controls.Add(this.connectionTimeout, 1, 2);
            this.tableLayoutPanelTimeoutGroup.Controls.Add(this.radioClosedAfterTime, 0, 2);
            this.tableLayoutPanelTimeoutGroup.Controls.Add(this.radioClosedAtEnd, 0, 1);
            this.tableLayoutPanelTimeoutGroup.Controls.Add(this.radioTimeoutNeverClosed, 0, 0);
            this.tableLayoutPanelTimeoutGroup.Name = "tableLayoutPanelTimeoutGroup";
            // 
            // radioClosedAfterTime
            // 
            resources.ApplyResources(this.radioClosedAfterTime, "radioClosedAfterTime");
            this.radioClosedAfterTime.Checked = true;
            this.radioClosedAfterTime.Name = "radioClosedAfterTime";
            this.radioClosedAfterTime.TabStop = true;
            this.radioClosedAfterTime.Tag = "2";
            this.radioClosedAfterTime.UseVisualStyleBackColor = true;
            this.radioClosedAfterTime.CheckedChanged += new System.EventHandler(this.RadioClosedAfterTime_CheckedChanged);
            // 
            // radioClosedAtEnd
            // 
            resources.ApplyResources(this.radioClosedAtEnd, "radioClosedAtEnd");
            this.radioClosedAtEnd.Name = "radioClosedAtEnd";
            this.radioClosedAtEnd.TabStop = true;
            this.radioClosedAtEnd.Tag = "1";
            this.radioClosedAtEnd.UseVisualStyleBackColor = true;
            // 
            // radioTimeoutNeverClosed
            // 
            resources.ApplyResources(this.radioTimeoutNeverClosed, "radioTimeoutNeverClosed");
            this.radioTimeoutNeverClosed.Name = "radioTimeoutNeverClosed";
            this.radioTimeoutNeverClosed.TabStop = true;
            this.radioTimeoutNeverClosed.Tag = "0";
            this.radioTimeoutNeverClosed.UseVisualStyleBackColor = true;
            // 
            // advancedSettingsGroup
            // 
            resources.ApplyResources(this.advancedSettingsGroup, "advancedSettingsGroup");
            this.advancedSettingsGroup.Controls.Add(this.tableLayoutPanel1);
            this.advancedSettingsGroup.Name = "advancedSettingsGroup";
            this.advancedSettingsGroup.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelMaxReq, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelTimeOut, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.maxReq, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.timeOut, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelMaxReq
            // 
            resources.ApplyResources(this.labelMaxReq, "labelMaxReq");
            this.labelMaxReq.Name = "labelMaxReq";
            // 
            // labelTimeOut
            // 
            resources.ApplyResources(this.labelTimeOut, "labelTimeOut");
            this.labelTimeOut.Name = "labelTimeOut";
            // 
            // connectionTimeout
            // 
            resources.ApplyResources(this.connectionTimeout, "connectionTimeout");
            this.connectionTimeout.Name = "connectionTimeout";
            // 
            // maxReq
            // 
            resources.ApplyResources(this.maxReq, "maxReq");
            this.maxReq.Name = "maxReq";
            // 
            // timeOut
            // 
            resources.ApplyResources(this.timeOut, "timeOut");
            this.timeOut.Name = "timeOut";
            // 
            // ModbusDeviceAdvancedSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModbusDeviceAdvancedSettingsForm";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ModbusDeviceAdvancedSettingsForm_KeyDown);
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.buttonsLayout.ResumeLayout(false);
            this.connectionTimeoutGroup.ResumeLayout(false);
            this.connectionTimeoutGroup.PerformLayout();
            this.tableLayoutPanelTimeoutGroup.ResumeLayout(false);
            this.tableLayoutPanelTimeoutGroup.PerformLayout();
            this.advancedSettingsGroup.ResumeLayout(false);
            this.advancedSettingsGroup.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.connectionTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxReq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeOut)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox connectionTimeoutGroup;
        private System.Windows.Forms.GroupBox advancedSettingsGroup;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelMaxReq;
        private System.Windows.Forms.Label labelTimeOut;
        private Evsatro.Forms.Controls.NumericUpDownExtended maxReq;
        private Evsatro.Forms.Controls.NumericUpDownExtended timeOut;
        private System.Windows.Forms.FlowLayoutPanel buttonsLayout;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelTimeoutGroup;
        private Evsatro.Forms.Controls.NumericUpDownExtended connectionTimeout;
        private System.Windows.Forms.RadioButton radioClosedAfterTime;
        private System.Windows.Forms.RadioButton radioClosedAtEnd;
        private System.Windows.Forms.RadioButton radioTimeoutNeverClosed;
    }
}
