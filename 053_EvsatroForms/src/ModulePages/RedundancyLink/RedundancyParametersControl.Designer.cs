namespace Evsatro.Forms.ModulePages.RedundancyLink
{
    partial class RedundancyParametersControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RedundancyParametersControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mMemoryGroup = new System.Windows.Forms.GroupBox();
            this.mMemoryLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblRangeM = new System.Windows.Forms.Label();
            this.nudMLength = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.label1 = new System.Windows.Forms.Label();
            this.nudMOffset = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.label2 = new System.Windows.Forms.Label();
            this.iMemoryGroup = new System.Windows.Forms.GroupBox();
            this.iMemoryLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblRangeI = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.nudILength = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.nudIOffset = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.label4 = new System.Windows.Forms.Label();
            this.qMemoryGroup = new System.Windows.Forms.GroupBox();
            this.qMemoryLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblRangeQDiag = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblRangeQDvr = new System.Windows.Forms.Label();
            this.nudQLengthDiag = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.label8 = new System.Windows.Forms.Label();
            this.nudQOffsetDvr = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.nudQOffsetDiag = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.nudQLengthDvr = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.buttonLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.mMemoryGroup.SuspendLayout();
            this.mMemoryLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMOffset)).BeginInit();
            this.iMemoryGroup.SuspendLayout();
            this.iMemoryLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudILength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIOffset)).BeginInit();
            this.qMemoryGroup.SuspendLayout();
            this.qMemoryLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudQLengthDiag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudQOffsetDvr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudQOffsetDiag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudQLengthDvr)).BeginInit();
            this.mainLayout.SuspendLayout();
            this.buttonLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // mMemoryGroup
            // 
            resources.ApplyResources(this.mMemoryGroup, "mMemoryGroup");
            this.mMemoryGroup.Controls.Add(this.mMemoryLayout);
            this.mMemoryGroup.Name = "mMemoryGroup";
            this.mMemoryGroup.TabStop = false;
            // 
            // mMemoryLayout
            // 
            resources.ApplyResources(this.mMemoryLayout, "mMemoryLayout");
            this.mMemoryLayout.Controls.Add(this.lblRangeM, 0, 4);
            this.mMemoryLayout.Controls.Add(this.nudMLength, 0, 3);
            this.mMemoryLayout.Controls.Add(this.label1, 0, 0);
            this.mMemoryLayout.Controls.Add(this.nudMOffset, 0, 1);
            this.mMemoryLayout.Controls.Add(this.label2, 0, 2);
            this.mMemoryLayout.Name = "mMemoryLayout";
            // 
            // lblRangeM
            // 
            resources.ApplyResources(this.lblRangeM, "lblRangeM");
            this.lblRangeM.Name = "lblRangeM";
            // 
            // nudMLength
            // 
            resources.ApplyResources(this.nudMLength, "nudMLength");
            this.nudMLength.Name = "nudMLength";
            this.nudMLength.ValueChanged += new System.EventHandler(this.NudMLength_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // nudMOffset
            // 
            resources.ApplyResources(this.nudMOffset, "nudMOffset");
            this.nudMOffset.Name = "nudMOffset";
            this.nudMOffset.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // iMemoryGroup
            // 
            resources.ApplyResources(this.iMemoryGroup, "iMemoryGroup");
            this.iMemoryGroup.Controls.Add(this.iMemoryLayout);
            this.iMemoryGroup.Name = "iMemoryGroup";
            this.iMemoryGroup.TabStop = false;
            // 
            // iMemoryLayout
            // 
            resources.ApplyResources(this.iMemoryLayout, "iMemoryLayout");
            this.iMemoryLayout.Controls.Add(this.lblRangeI, 0, 4);
            this.iMemoryLayout.Controls.Add(this.label3, 0, 0);
            this.iMemoryLayout.Controls.Add(this.nudILength, 0, 3);
            this.iMemoryLayout.Controls.Add(this.nudIOffset, 0, 1);
            this.iMemoryLayout.Controls.Add(this.label4, 0, 2);
            this.iMemoryLayout.Name = "iMemoryLayout";
            // 
            // lblRangeI
            // 
            resources.ApplyResources(this.lblRangeI, "lblRangeI");
            this.lblRangeI.Name = "lblRangeI";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // nudILength
            // 
            resources.ApplyResources(this.nudILength, "nudILength");
            this.nudILength.Name = "nudILength";
            this.nudILength.ValueChanged += new System.EventHandler(this.NudILength_ValueChanged);
            // 
            // nudIOffset
            // 
            resources.ApplyResources(this.nudIOffset, "nudIOffset");
            this.nudIOffset.Name = "nudIOffset";
            this.nudIOffset.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // qMemoryGroup
            // 
            resources.ApplyResources(this.qMemoryGroup, "qMemoryGroup");
            this.qMemoryGroup.Controls.Add(this.qMemoryLayout);
            this.qMemoryGroup.Name = "qMemoryGroup";
            this.qMemoryGroup.TabStop = false;
            // 
            // qMemoryLayout
            // 
            resources.ApplyResources(this.qMemoryLayout, "qMemoryLayout");
            this.qMemoryLayout.Controls.Add(this.lblRangeQDiag, 0, 10);
            this.qMemoryLayout.Controls.Add(this.label5, 0, 0);
            this.qMemoryLayout.Controls.Add(this.lblRangeQDvr, 0, 4);
            this.qMemoryLayout.Controls.Add(this.nudQLengthDiag, 0, 9);
            this.qMemoryLayout.Controls.Add(this.label8, 0, 8);
            this.qMemoryLayout.Controls.Add(this.nudQOffsetDvr, 0, 1);
            this.qMemoryLayout.Controls.Add(this.nudQOffsetDiag, 0, 7);
            this.qMemoryLayout.Controls.Add(this.label6, 0, 2);
            this.qMemoryLayout.Controls.Add(this.label7, 0, 6);
            this.qMemoryLayout.Controls.Add(this.nudQLengthDvr, 0, 3);
            this.qMemoryLayout.Name = "qMemoryLayout";
            // 
            // lblRangeQDiag
            // 
            resources.ApplyResources(this.lblRangeQDiag, "lblRangeQDiag");
            this.lblRangeQDiag.Name = "lblRangeQDiag";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblRangeQDvr
            // 
            resources.ApplyResources(this.lblRangeQDvr, "lblRangeQDvr");
            this.lblRangeQDvr.Name = "lblRangeQDvr";
            // 
            // nudQLengthDiag
            // 
            resources.ApplyResources(this.nudQLengthDiag, "nudQLengthDiag");
            this.nudQLengthDiag.Name = "nudQLengthDiag";
            this.nudQLengthDiag.ValueChanged += new System.EventHandler(this.NudQLengthDiag_ValueChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // nudQOffsetDvr
            // 
            resources.ApplyResources(this.nudQOffsetDvr, "nudQOffsetDvr");
            this.nudQOffsetDvr.Name = "nudQOffsetDvr";
            this.nudQOffsetDvr.ReadOnly = true;
            // 
            // nudQOffsetDiag
            // 
            resources.ApplyResources(this.nudQOffsetDiag, "nudQOffsetDiag");
            this.nudQOffsetDiag.Name = "nudQOffsetDiag";
            this.nudQOffsetDiag.ValueChanged += new System.EventHandler(this.NudQOffsetDiag_ValueChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // nudQLengthDvr
            // 
            resources.ApplyResources(this.nudQLengthDvr, "nudQLengthDvr");
            this.nudQLengthDvr.Name = "nudQLengthDvr";
            this.nudQLengthDvr.ValueChanged += new System.EventHandler(this.NudQLengthDvr_ValueChanged);
            // 
            // btnAdvanced
            // 
            resources.ApplyResources(this.btnAdvanced, "btnAdvanced");
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.UseVisualStyleBackColor = true;
            this.btnAdvanced.Click += new System.EventHandler(this.ButtonAdvanced_Click);
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.CausesValidation = false;
            this.mainLayout.Controls.Add(this.buttonLayout, 0, 6);
            this.mainLayout.Controls.Add(this.qMemoryGroup, 0, 4);
            this.mainLayout.Controls.Add(this.iMemoryGroup, 0, 2);
            this.mainLayout.Controls.Add(this.mMemoryGroup, 0, 0);
            this.mainLayout.Name = "mainLayout";
            // 
            // buttonLayout
            // 
            resources.ApplyResources(this.buttonLayout, "buttonLayout");
            this.buttonLayout.Controls.Add(this.btnAdvanced);
            this.buttonLayout.Name = "buttonLayout";
            // 
            // RedundancyParametersControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "RedundancyParametersControl";
            this.Load += new System.EventHandler(this.RedundancyParametersControl_Load);
            this.mMemoryGroup.ResumeLayout(false);
            this.mMemoryGroup.PerformLayout();
            this.mMemoryLayout.ResumeLayout(false);
            this.mMemoryLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMOffset)).EndInit();
            this.iMemoryGroup.ResumeLayout(false);
            this.iMemoryGroup.PerformLayout();
            this.iMemoryLayout.ResumeLayout(false);
            this.iMemoryLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudILength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIOffset)).EndInit();
            this.qMemoryGroup.ResumeLayout(false);
            this.qMemoryGroup.PerformLayout();
            this.qMemoryLayout.ResumeLayout(false);
            this.qMemoryLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudQLengthDiag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudQOffsetDvr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudQOffsetDiag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudQLengthDvr)).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.buttonLayout.ResumeLayout(false);
            this.buttonLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox mMemoryGroup;
        private System.Windows.Forms.Label label1;
        private Controls.NumericUpDownExtended nudMLength;
        private System.Windows.Forms.Label label2;
        private Controls.NumericUpDownExtended nudMOffset;
        private System.Windows.Forms.GroupBox iMemoryGroup;
        private Controls.NumericUpDownExtended nudIOffset;
        private System.Windows.Forms.Label label3;
        private Controls.NumericUpDownExtended nudILength;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox qMemoryGroup;
        private Controls.NumericUpDownExtended nudQOffsetDvr;
        private System.Windows.Forms.Label label5;
        private Controls.NumericUpDownExtended nudQLengthDiag;
        private System.Windows.Forms.Label label8;
        private Controls.NumericUpDownExtended nudQOffsetDiag;
        private System.Windows.Forms.Label label7;
        private Controls.NumericUpDownExtended nudQLengthDvr;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblRangeI;
        private System.Windows.Forms.Label lblRangeQDiag;
        private System.Windows.Forms.Label lblRangeQDvr;
        private System.Windows.Forms.Button btnAdvanced;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.TableLayoutPanel mMemoryLayout;
        private System.Windows.Forms.Label lblRangeM;
        private System.Windows.Forms.TableLayoutPanel iMemoryLayout;
        private System.Windows.Forms.TableLayoutPanel qMemoryLayout;
        private System.Windows.Forms.FlowLayoutPanel buttonLayout;
    }
}
