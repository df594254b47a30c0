namespace Evsatro.Forms.ModulePages.CPU
{
    public partial class CpuParametersMemoryCardForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxMemoryCard;
        private System.Windows.Forms.TableLayoutPanel groupBoxMemoryCardLayout;
        private System.Windows.Forms.Label labelAllowCopyFromFlash;
        private System.Windows.Forms.ComboBox comboBoxAllowCopyFromFlash;
        private System.Windows.Forms.ComboBox comboBoxAllowCopyFromSD;
        private System.Windows.Forms.Label labelAllowCopyFromSD;
        private System.Windows.Forms.Label labelAllowCopyFromFlashPassword;
        private System.Windows.Forms.TextBox TextBoxAllowCopyFromFlashPassword;
        private System.Windows.Forms.Label labelAllowCopyFromSDPassword;
        private System.Windows.Forms.TextBox TextBoxAllowCopyFromSDPassword;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.GroupBox gbMemoryCardFile;
        private System.Windows.Forms.TableLayoutPanel gbMemoryCardFileLayout;
        private System.Windows.Forms.Label labelInformation;
        private System.Windows.Forms.Label labelSet;
        private System.Windows.Forms.FlowLayoutPanel buttonFlowLayoutPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button ButtonFind;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuParametersMemoryCardForm));
            this.groupBoxMemoryCard = new System.Windows.Forms.GroupBox();
            this.groupBoxMemoryCardLayout = new System.Windows.Forms.TableLayoutPanel();
            this.buttonFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.labelAllowCopyFromSD = new System.Windows.Forms.Label();
            this.comboBoxAllowCopyFromSD = new System.Windows.Forms.ComboBox();
            this.comboBoxAllowCopyFromFlash = new System.Windows.Forms.ComboBox();
            this.labelAllowCopyFromFlash = new System.Windows.Forms.Label();
            this.labelAllowCopyFromFlashPassword = new System.Windows.Forms.Label();
            this.TextBoxAllowCopyFromFlashPassword = new System.Windows.Forms.TextBox();
            this.labelAllowCopyFromSDPassword = new System.Windows.Forms.Label();
            this.TextBoxAllowCopyFromSDPassword = new System.Windows.Forms.TextBox();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.gbMemoryCardFile = new System.Windows.Forms.GroupBox();
            this.gbMemoryCardFileLayout = new System.Windows.Forms.TableLayoutPanel();
            this.labelSet = new System.Windows.Forms.Label();
            this.labelInformation = new System.Windows.Forms.Label();
            this.ButtonFind = new System.Windows.Forms.Button();
            this.groupBoxMemoryCard.SuspendLayout();
            this.groupBoxMemoryCardLayout.SuspendLayout();
            this.buttonFlowLayoutPanel.SuspendLayout();
            this.mainTableLayoutPanel.SuspendLayout();
            this.gbMemoryCardFile.SuspendLayout();
            this.gbMemoryCardFileLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMemoryCard
            // 
            resources.ApplyResources(this.groupBoxMemoryCard, "groupBoxMemoryCard");
            this.groupBoxMemoryCard.Controls.Add(this.groupBoxMemoryCardLayout);
            this.groupBoxMemoryCard.MinimumSize = new System.Drawing.Size(0, 220);
            this.groupBoxMemoryCard.Name = "groupBoxMemoryCard";
            this.groupBoxMemoryCard.TabStop = false;
            // 
            // groupBoxMemoryCardLayout
            // 
            resources.ApplyResources(this.groupBoxMemoryCardLayout, "groupBoxMemoryCardLayout");
            this.groupBoxMemoryCardLayout.Controls.Add(this.buttonFlowLayoutPanel, 0, 8);
            this.groupBoxMemoryCardLayout.Controls.Add(this.labelAllowCopyFromSD, 0, 4);
            this.groupBoxMemoryCardLayout.Controls.Add(this.comboBoxAllowCopyFromSD, 0, 5);
            this.groupBoxMemoryCardLayout.Controls.Add(this.comboBoxAllowCopyFromFlash, 0, 1);
            this.groupBoxMemoryCardLayout.Controls.Add(this.labelAllowCopyFromFlash, 0, 0);
            this.groupBoxMemoryCardLayout.Controls.Add(this.labelAllowCopyFromFlashPassword, 0, 2);
            this.groupBoxMemoryCardLayout.Controls.Add(this.TextBoxAllowCopyFromFlashPassword, 0, 3);
            this.groupBoxMemoryCardLayout.Controls.Add(this.labelAllowCopyFromSDPassword, 0, 6);
            this.groupBoxMemoryCardLayout.Controls.Add(this.TextBoxAllowCopyFromSDPassword, 0, 7);
            this.groupBoxMemoryCardLayout.Name = "groupBoxMemoryCardLayout";
            // 
            // buttonFlowLayoutPanel
            // 
            resources.ApplyResources(this.buttonFlowLayoutPanel, "buttonFlowLayoutPanel");
            this.buttonFlowLayoutPanel.Controls.Add(this.cancelButton);
            this.buttonFlowLayoutPanel.Controls.Add(this.okButton);
            this.buttonFlowLayoutPanel.Name = "buttonFlowLayoutPanel";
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
            // labelAllowCopyFromSD
            // 
            resources.ApplyResources(this.labelAllowCopyFromSD, "labelAllowCopyFromSD");
            this.labelAllowCopyFromSD.Name = "labelAllowCopyFromSD";
            // 
            // comboBoxAllowCopyFromSD
            // 
            resources.ApplyResources(this.comboBoxAllowCopyFromSD, "comboBoxAllowCopyFromSD");
            this.comboBoxAllowCopyFromSD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAllowCopyFromSD.FormattingEnabled = true;
            this.comboBoxAllowCopyFromSD.Name = "comboBoxAllowCopyFromSD";
            // 
            // comboBoxAllowCopyFromFlash
            // 
            resources.ApplyResources(this.comboBoxAllowCopyFromFlash, "comboBoxAllowCopyFromFlash");
            this.comboBoxAllowCopyFromFlash.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAllowCopyFromFlash.FormattingEnabled = true;
            this.comboBoxAllowCopyFromFlash.Name = "comboBoxAllowCopyFromFlash";
            // 
            // labelAllowCopyFromFlash
            // 
            resources.ApplyResources(this.labelAllowCopyFromFlash, "labelAllowCopyFromFlash");
            this.labelAllowCopyFromFlash.Name = "labelAllowCopyFromFlash";
            // 
            // labelAllowCopyFromFlashPassword
            // 
            resources.ApplyResources(this.labelAllowCopyFromFlashPassword, "labelAllowCopyFromFlashPassword");
            this.labelAllowCopyFromFlashPassword.Name = "labelAllowCopyFromFlashPassword";
            // 
            // TextBoxAllowCopyFromFlashPassword
            // 
            resources.ApplyResources(this.TextBoxAllowCopyFromFlashPassword, "TextBoxAllowCopyFromFlashPassword");
            this.TextBoxAllowCopyFromFlashPassword.Name = "TextBoxAllowCopyFromFlashPassword";
            this.TextBoxAllowCopyFromFlashPassword.UseSystemPasswordChar = true;
            this.TextBoxAllowCopyFromFlashPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.TextBoxAllowCopyFromFlashPassword.Leave += new System.EventHandler(this.TextBoxAllowCopyFromFlashPassword_Leave);
            // 
            // labelAllowCopyFromSDPassword
            // 
            resources.ApplyResources(this.labelAllowCopyFromSDPassword, "labelAllowCopyFromSDPassword");
            this.labelAllowCopyFromSDPassword.Name = "labelAllowCopyFromSDPassword";
            // 
            // TextBoxAllowCopyFromSDPassword
            // 
            resources.ApplyResources(this.TextBoxAllowCopyFromSDPassword, "TextBoxAllowCopyFromSDPassword");
            this.TextBoxAllowCopyFromSDPassword.Name = "TextBoxAllowCopyFromSDPassword";
            this.TextBoxAllowCopyFromSDPassword.UseSystemPasswordChar = true;
            this.TextBoxAllowCopyFromSDPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.TextBoxAllowCopyFromSDPassword.Leave += new System.EventHandler(this.TextBoxAllowCopyFromSDPassword_Leave);
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.groupBoxMemoryCard, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.gbMemoryCardFile, 0, 2);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // gbMemoryCardFile
            // 
            resources.ApplyResources(this.gbMemoryCardFile, "gbMemoryCardFile");
            this.gbMemoryCardFile.Controls.Add(this.gbMemoryCardFileLayout);
            this.gbMemoryCardFile.Name = "gbMemoryCardFile";
            this.gbMemoryCardFile.TabStop = false;
            // 
            // gbMemoryCardFileLayout
            // 
            resources.ApplyResources(this.gbMemoryCardFileLayout, "gbMemoryCardFileLayout");
            this.gbMemoryCardFileLayout.Controls.Add(this.labelSet, 0, 1);
            this.gbMemoryCardFileLayout.Controls.Add(this.labelInformation, 0, 0);
            this.gbMemoryCardFileLayout.Controls.Add(this.ButtonFind, 1, 1);
            this.gbMemoryCardFileLayout.Name = "gbMemoryCardFileLayout";
            // 
            // labelSet
            // 
            resources.ApplyResources(this.labelSet, "labelSet");
            this.labelSet.Name = "labelSet";
            // 
            // labelInformation
            // 
            resources.ApplyResources(this.labelInformation, "labelInformation");
            this.gbMemoryCardFileLayout.SetColumnSpan(this.labelInformation, 2);
            this.labelInformation.Name = "labelInformation";
            // 
            // ButtonFind
            // 
            resources.ApplyResources(this.ButtonFind, "ButtonFind");
            this.ButtonFind.Name = "ButtonFind";
            this.ButtonFind.UseVisualStyleBackColor = true;
            this.ButtonFind.Click += new System.EventHandler(this.ButtonFind_Click);
            // 
            // CpuParametersMemoryCardForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CpuParametersMemoryCardForm";
            this.ShowInTaskbar = false;
            this.groupBoxMemoryCard.ResumeLayout(false);
            this.groupBoxMemoryCard.PerformLayout();
            this.groupBoxMemoryCardLayout.ResumeLayout(false);
            this.groupBoxMemoryCardLayout.PerformLayout();
            this.buttonFlowLayoutPanel.ResumeLayout(false);
            this.buttonFlowLayoutPanel.PerformLayout();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.gbMemoryCardFile.ResumeLayout(false);
            this.gbMemoryCardFile.PerformLayout();
            this.gbMemoryCardFileLayout.ResumeLayout(false);
            this.gbMemoryCardFileLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
