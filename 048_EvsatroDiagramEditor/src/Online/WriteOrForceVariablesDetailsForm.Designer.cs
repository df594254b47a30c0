namespace Evsatro.DiagramEditor.Online
{
    partial class WriteOrForceVariablesDetailsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WriteOrForceVariablesDetailsForm));
            this.CloseButton = new System.Windows.Forms.Button();
            this.MainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ButtonsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.WriteOrForceVariablesControl = new Evsatro.DiagramEditor.Online.WriteOrForceVariablesControl();
            this.MainLayout.SuspendLayout();
            this.ButtonsLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            // 
            // MainLayout
            // 
            resources.ApplyResources(this.MainLayout, "MainLayout");
            this.MainLayout.Controls.Add(this.ButtonsLayout, 0, 1);
            this.MainLayout.Controls.Add(this.WriteOrForceVariablesControl, 0, 0);
            this.MainLayout.Name = "MainLayout";
            // 
            // ButtonsLayout
            // 
            resources.ApplyResources(this.ButtonsLayout, "ButtonsLayout");
            this.ButtonsLayout.Controls.Add(this.CloseButton);
            this.ButtonsLayout.Name = "ButtonsLayout";
            // 
            // WriteOrForceVariablesControl
            // 
            resources.ApplyResources(this.WriteOrForceVariablesControl, "WriteOrForceVariablesControl");
            this.WriteOrForceVariablesControl.IsForce = false;
            this.WriteOrForceVariablesControl.Name = "WriteOrForceVariablesControl";
            this.WriteOrForceVariablesControl.PreparedVarRefs = null;
            // 
            // WriteOrForceVariablesDetailsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.Controls.Add(this.MainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WriteOrForceVariablesDetailsForm";
            this.ShowInTaskbar = false;
            this.MainLayout.ResumeLayout(false);
            this.MainLayout.PerformLayout();
            this.ButtonsLayout.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.TableLayoutPanel MainLayout;
        private System.Windows.Forms.FlowLayoutPanel ButtonsLayout;
        private WriteOrForceVariablesControl WriteOrForceVariablesControl;
    }
}
