namespace Evsatro.Forms.ModulePages.Modbus
{
    partial class ModbusAdvancedSettingsForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusAdvancedSettingsForm));
            this.advancedSettingsGroup = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.taskCycleLabel = new System.Windows.Forms.Label();
            this.connectionInnativityTimeoutLabel = new System.Windows.Forms.Label();
            this.taskCycleNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.connectionInativityTimeoutNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.delayBeforeSendRespLabel = new System.Windows.Forms.Label();
            this.minInterframeSilenseLabel = new System.Windows.Forms.Label();
            this.delayBeforeSendRespNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.minInterframeSilenseNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.cancelButton = new System.Windows.Forms.Button();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.okButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.allowCommunicationThroughInterfaces = new System.Windows.Forms.CheckBox();
            this.advancedSettingsGroup.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskCycleNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectionInativityTimeoutNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.delayBeforeSendRespNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minInterframeSilenseNud)).BeginInit();
            this.mainTableLayoutPanel.SuspendLayout();
            this.buttonFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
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
            this.tableLayoutPanel1.Controls.Add(this.taskCycleLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.connectionInnativityTimeoutLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.taskCycleNud, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.connectionInativityTimeoutNud, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.delayBeforeSendRespLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.minInterframeSilenseLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.delayBeforeSendRespNud, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.minInterframeSilenseNud, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.allowCommunicationThroughInterfaces, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // taskCycleLabel
            // 
            resources.ApplyResources(this.taskCycleLabel, "taskCycleLabel");
            this.taskCycleLabel.Name = "taskCycleLabel";
            // 
            // connectionInnativityTimeoutLabel
            // 
            resources.ApplyResources(this.connectionInnativityTimeoutLabel, "connectionInnativityTimeoutLabel");
            this.connectionInnativityTimeoutLabel.Name = "connectionInnativityTimeoutLabel";
            // 
            // taskCycleNud
            // 
            resources.ApplyResources(this.taskCycleNud, "taskCycleNud");
            this.taskCycleNud.Name = "taskCycleNud";
            // 
            // connectionInativityTimeoutNud
            // 
            resources.ApplyResources(this.connectionInativityTimeoutNud, "connectionInativityTimeoutNud");
            this.connectionInativityTimeoutNud.Name = "connectionInativityTimeoutNud";
            // 
            // delayBeforeSendRespLabel
            // 
            resources.ApplyResources(this.delayBeforeSendRespLabel, "delayBeforeSendRespLabel");
            this.delayBeforeSendRespLabel.Name = "delayBeforeSendRespLabel";
            // 
            // minInterframeSilenseLabel
            // 
            resources.ApplyResources(this.minInterframeSilenseLabel, "minInterframeSilenseLabel");
            this.minInterframeSilenseLabel.Name = "minInterframeSilenseLabel";
            // 
            // delayBeforeSendRespNud
            // 
            resources.ApplyResources(this.delayBeforeSendRespNud, "delayBeforeSendRespNud");
            this.delayBeforeSendRespNud.Name = "delayBeforeSendRespNud";
            // 
            // minInterframeSilenseNud
            // 
            resources.ApplyResources(this.minInterframeSilenseNud, "minInterframeSilenseNud");
            this.minInterframeSilenseNud.Name = "minInterframeSilenseNud";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.buttonFlowLayoutPanel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.advancedSettingsGroup, 0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // buttonFlowLayoutPanel
            // 
            resources.ApplyResources(this.buttonFlowLayoutPanel, "buttonFlowLayoutPanel");
            this.buttonFlowLayoutPanel.Controls.Add(this.cancelButton);
            this.buttonFlowLayoutPanel.Controls.Add(this.okButton);
            this.buttonFlowLayoutPanel.Name = "buttonFlowLayoutPanel";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // allowCommunicationThroughInterfaces
            // 
            resources.ApplyResources(this.allowCommunicationThroughInterfaces, "allowCommunicationThroughInterfaces");
            this.allowCommunicationThroughInterfaces.Name = "allowCommunicationThroughInterfaces";
            this.allowCommunicationThroughInterfaces.UseVisualStyleBackColor = true;
            // 
            // ModbusAdvancedSettingsForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModbusAdvancedSettingsForm";
            this.ShowInTaskbar = false;
            this.advancedSettingsGroup.ResumeLayout(false);
            this.advancedSettingsGroup.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskCycleNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectionInativityTimeoutNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.delayBeforeSendRespNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minInterframeSilenseNud)).EndInit();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.buttonFlowLayoutPanel.ResumeLayout(false);
            this.buttonFlowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox advancedSettingsGroup;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label taskCycleLabel;
        private System.Windows.Forms.Label connectionInnativityTimeoutLabel;
        private Evsatro.Forms.Controls.NumericUpDownExtended taskCycleNud;
        private Evsatro.Forms.Controls.NumericUpDownExtended connectionInativityTimeoutNud;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel buttonFlowLayoutPanel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label delayBeforeSendRespLabel;
        private System.Windows.Forms.Label minInterframeSilenseLabel;
        private Evsatro.Forms.Controls.NumericUpDownExtended delayBeforeSendRespNud;
        private Evsatro.Forms.Controls.NumericUpDownExtended minInterframeSilenseNud;
        private System.Windows.Forms.CheckBox allowCommunicationThroughInterfaces;
    }
}
