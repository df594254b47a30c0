namespace Evsatro.Forms.BasePages 
{
    using System.Windows.Forms;

    partial class NewObjectWizardPage 
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewObjectWizardPage));
            this.mainTabble = new System.Windows.Forms.TableLayoutPanel();
            this.objectNameLabel = new System.Windows.Forms.Label();
            this.objectNameText = new System.Windows.Forms.TextBox();
            this.mainTabble.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTabble
            // 
            resources.ApplyResources(this.mainTabble, "mainTabble");
            this.mainTabble.Controls.Add(this.objectNameLabel, 0, 0);
            this.mainTabble.Controls.Add(this.objectNameText, 0, 1);
            this.mainTabble.Name = "mainTabble";
            // 
            // objectNameLabel
            // 
            resources.ApplyResources(this.objectNameLabel, "objectNameLabel");
            this.objectNameLabel.Name = "objectNameLabel";
            // 
            // objectNameText
            // 
            resources.ApplyResources(this.objectNameText, "objectNameText");
            this.objectNameText.Name = "objectNameText";
            // 
            // NewObjectWizardPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTabble);
            this.Name = "NewObjectWizardPage";
            this.mainTabble.ResumeLayout(false);
            this.mainTabble.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainTabble;
        private System.Windows.Forms.Label objectNameLabel;
        private TextBox objectNameText;
    }
}
