namespace Evsatro.Forms.ModulePages.Profibus
{
    partial class Dpv1ConfigurationControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.ComponentModel.BackgroundWorker backgroundWorker1;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.GroupBox enableDpv1GroupBox;
        private System.Windows.Forms.TableLayoutPanel enableDpv1Layout;
        private System.Windows.Forms.CheckBox cbEnableDpv1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dpv1ConfigurationControl));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.enableDpv1GroupBox = new System.Windows.Forms.GroupBox();
            this.enableDpv1Layout = new System.Windows.Forms.TableLayoutPanel();
            this.cbEnableDpv1 = new System.Windows.Forms.CheckBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel.SuspendLayout();
            this.enableDpv1GroupBox.SuspendLayout();
            this.enableDpv1Layout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.enableDpv1GroupBox, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // enableDpv1GroupBox
            // 
            resources.ApplyResources(this.enableDpv1GroupBox, "enableDpv1GroupBox");
            this.enableDpv1GroupBox.Controls.Add(this.enableDpv1Layout);
            this.enableDpv1GroupBox.Name = "enableDpv1GroupBox";
            this.enableDpv1GroupBox.TabStop = false;
            // 
            // enableDpv1Layout
            // 
            resources.ApplyResources(this.enableDpv1Layout, "enableDpv1Layout");
            this.enableDpv1Layout.Controls.Add(this.cbEnableDpv1, 0, 0);
            this.enableDpv1Layout.Name = "enableDpv1Layout";
            // 
            // cbEnableDpv1
            // 
            resources.ApplyResources(this.cbEnableDpv1, "cbEnableDpv1");
            this.cbEnableDpv1.Name = "cbEnableDpv1";
            this.cbEnableDpv1.UseVisualStyleBackColor = true;
            // 
            // Dpv1ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "Dpv1ConfigurationControl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.enableDpv1GroupBox.ResumeLayout(false);
            this.enableDpv1GroupBox.PerformLayout();
            this.enableDpv1Layout.ResumeLayout(false);
            this.enableDpv1Layout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
