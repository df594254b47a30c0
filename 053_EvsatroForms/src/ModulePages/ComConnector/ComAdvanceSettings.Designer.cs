namespace Evsatro.Forms.ModulePages.ComConnector
{
    partial class ComAdvanceSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComAdvanceSettings));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gpbPortParameters = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.cmbEnableTermination = new System.Windows.Forms.ComboBox();
            this.lblEnableTermination = new System.Windows.Forms.Label(); 
            this.lblTypeHanshaking = new System.Windows.Forms.Label();
            this.lblRxTreshold = new System.Windows.Forms.Label();
            this.cmbTypeHanshaking = new System.Windows.Forms.ComboBox();
            this.cmbRxTreshold = new System.Windows.Forms.ComboBox();
            this.gpbSerialEvents = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.lblDisableRxTx = new System.Windows.Forms.Label();
            this.lblEnableRxDcdEvent = new System.Windows.Forms.Label();
            this.lblEnableRxCtsEvent = new System.Windows.Forms.Label();
            this.cmbDisableRxTx = new System.Windows.Forms.ComboBox();
            this.cmbEnableRxCtsEvent = new System.Windows.Forms.ComboBox();
            this.cmbEnableRxDcdEvent = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.gpbPortParameters.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.gpbSerialEvents.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.gpbPortParameters, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gpbSerialEvents, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // gpbPortParameters
            // 
            resources.ApplyResources(this.gpbPortParameters, "gpbPortParameters");
            this.gpbPortParameters.Controls.Add(this.tableLayoutPanel2);
            this.gpbPortParameters.Name = "gpbPortParameters";
            this.gpbPortParameters.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.cmbEnableTermination, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblEnableTermination, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblTypeHanshaking, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblRxTreshold, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmbTypeHanshaking, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.cmbRxTreshold, 1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // cmbEnableTermination
            // 
            resources.ApplyResources(this.cmbEnableTermination, "cmbEnableTermination");
            this.cmbEnableTermination.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEnableTermination.FormattingEnabled = true;
            this.cmbEnableTermination.Name = "cmbEnableTermination";
            // 
            // lblEnableTermination
            // 
            resources.ApplyResources(this.lblEnableTermination, "lblEnableTermination");
            this.lblEnableTermination.Name = "lblEnableTermination";
            // 
            // lblTypeHanshaking
            // 
            resources.ApplyResources(this.lblTypeHanshaking, "lblTypeHanshaking");
            this.lblTypeHanshaking.Name = "lblTypeHanshaking";
            // 
            // lblRxTreshold
            // 
            resources.ApplyResources(this.lblRxTreshold, "lblRxTreshold");
            this.lblRxTreshold.Name = "lblRxTreshold";
            // 
            // cmbTypeHanshaking
            // 
            resources.ApplyResources(this.cmbTypeHanshaking, "cmbTypeHanshaking");
            this.cmbTypeHanshaking.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTypeHanshaking.FormattingEnabled = true;
            this.cmbTypeHanshaking.Name = "cmbTypeHanshaking";
            // 
            // cmbRxTreshold
            // 
            resources.ApplyResources(this.cmbRxTreshold, "cmbRxTreshold");
            this.cmbRxTreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRxTreshold.FormattingEnabled = true;
            this.cmbRxTreshold.Name = "cmbRxTreshold";
            // 
            // gpbSerialEvents
            // 
            resources.ApplyResources(this.gpbSerialEvents, "gpbSerialEvents");
            this.gpbSerialEvents.Controls.Add(this.tableLayoutPanel3);
            this.gpbSerialEvents.Name = "gpbSerialEvents";
            this.gpbSerialEvents.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.lblDisableRxTx, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblEnableRxDcdEvent, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.lblEnableRxCtsEvent, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.cmbDisableRxTx, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.cmbEnableRxCtsEvent, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.cmbEnableRxDcdEvent, 1, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // lblDisableRxTx
            // 
            resources.ApplyResources(this.lblDisableRxTx, "lblDisableRxTx");
            this.lblDisableRxTx.Name = "lblDisableRxTx";
            // 
            // lblEnableRxDcdEvent
            // 
            resources.ApplyResources(this.lblEnableRxDcdEvent, "lblEnableRxDcdEvent");
            this.lblEnableRxDcdEvent.Name = "lblEnableRxDcdEvent";
            // 
            // lblEnableRxCtsEvent
            // 
            resources.ApplyResources(this.lblEnableRxCtsEvent, "lblEnableRxCtsEvent");
            this.lblEnableRxCtsEvent.Name = "lblEnableRxCtsEvent";
            // 
            // cmbDisableRxTx
            // 
            resources.ApplyResources(this.cmbDisableRxTx, "cmbDisableRxTx");
            this.cmbDisableRxTx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisableRxTx.FormattingEnabled = true;
            this.cmbDisableRxTx.Name = "cmbDisableRxTx";
            // 
            // cmbEnableRxCtsEvent
            // 
            resources.ApplyResources(this.cmbEnableRxCtsEvent, "cmbEnableRxCtsEvent");
            this.cmbEnableRxCtsEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEnableRxCtsEvent.FormattingEnabled = true;
            this.cmbEnableRxCtsEvent.Name = "cmbEnableRxCtsEvent";
            // 
            // cmbEnableRxDcdEvent
            // 
            resources.ApplyResources(this.cmbEnableRxDcdEvent, "cmbEnableRxDcdEvent");
            this.cmbEnableRxDcdEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEnableRxDcdEvent.FormattingEnabled = true;
            this.cmbEnableRxDcdEvent.Name = "cmbEnableRxDcdEvent";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnOk);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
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
            // 
            // ComAdvanceSettings
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ComAdvanceSettings";
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gpbPortParameters.ResumeLayout(false);
            this.gpbPortParameters.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.gpbSerialEvents.ResumeLayout(false);
            this.gpbSerialEvents.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox gpbPortParameters;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.GroupBox gpbSerialEvents;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblTypeHanshaking;
        private System.Windows.Forms.Label lblRxTreshold;
        private System.Windows.Forms.ComboBox cmbTypeHanshaking;
        private System.Windows.Forms.ComboBox cmbRxTreshold;
        private System.Windows.Forms.Label lblDisableRxTx;
        private System.Windows.Forms.Label lblEnableRxDcdEvent;
        private System.Windows.Forms.Label lblEnableRxCtsEvent;
        private System.Windows.Forms.ComboBox cmbDisableRxTx;
        private System.Windows.Forms.ComboBox cmbEnableRxCtsEvent;
        private System.Windows.Forms.ComboBox cmbEnableRxDcdEvent;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ComboBox cmbEnableTermination;
        private System.Windows.Forms.Label lblEnableTermination;
    }
}
