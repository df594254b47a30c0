namespace Evsatro.Forms.Wizard
{
    public partial class NonNextoTaskProgramsControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelChoose;
        private System.Windows.Forms.Label programLabel;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NonNextoTaskProgramsControl));
            this.labelChoose = new System.Windows.Forms.Label();
            this.programLabel = new System.Windows.Forms.Label();
            this.languageCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            resources.ApplyResources(this.labelChoose, "labelChoose");
            this.labelChoose.Name = "labelChoose";
            resources.ApplyResources(this.programLabel, "programLabel");
            this.programLabel.Name = "programLabel";
            resources.ApplyResources(this.languageCombo, "languageCombo");
            this.languageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageCombo.Name = "languageCombo";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelChoose);
            this.Controls.Add(this.programLabel);
            this.Controls.Add(this.languageCombo);
            this.Name = "NonNextoTaskProgramsControl";
            this.ResumeLayout(false);
        }
    }
}
