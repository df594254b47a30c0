namespace Evsatro.Forms.Wizard
{
    public partial class ProfileConfigurationControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelChoose;
        private System.Windows.Forms.Label profileLabel;
        private System.Windows.Forms.ComboBox profileCombo;
        private System.Windows.Forms.Label languageLabel;
        private System.Windows.Forms.ComboBox languageCombo;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileConfigurationControl));
            this.labelChoose = new System.Windows.Forms.Label();
            this.profileLabel = new System.Windows.Forms.Label();
            this.profileCombo = new System.Windows.Forms.ComboBox();
            this.languageLabel = new System.Windows.Forms.Label();
            this.languageCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            resources.ApplyResources(this.labelChoose, "labelChoose");
            this.labelChoose.Name = "labelChoose";
            resources.ApplyResources(this.profileLabel, "profileLabel");
            this.profileLabel.Name = "profileLabel";
            resources.ApplyResources(this.profileCombo, "profileCombo");
            this.profileCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.profileCombo.Name = "profileCombo";
            this.profileCombo.SelectedIndexChanged += new System.EventHandler(this.OnProfileSelectedChanged);
            resources.ApplyResources(this.languageLabel, "languageLabel");
            this.languageLabel.Name = "languageLabel";
            resources.ApplyResources(this.languageCombo, "languageCombo");
            this.languageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageCombo.Name = "languageCombo";
            this.languageCombo.SelectedIndexChanged += new System.EventHandler(this.OnLanguageSelectedChanged);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelChoose);
            this.Controls.Add(this.profileLabel);
            this.Controls.Add(this.profileCombo);
            this.Controls.Add(this.languageLabel);
            this.Controls.Add(this.languageCombo);
            this.Name = "ProfileConfigurationControl";
            this.ResumeLayout(false);
        }
    }
}
