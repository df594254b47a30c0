namespace Evsatro.Forms.Wizard
{
    public partial class CpuNetsConfigurationControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelChoose;
        private System.Windows.Forms.FlowLayoutPanel netsPanel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuNetsConfigurationControl));
            this.labelChoose = new System.Windows.Forms.Label();
            this.netsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            resources.ApplyResources(this.labelChoose, "labelChoose");
            this.labelChoose.Name = "labelChoose";
            resources.ApplyResources(this.netsPanel, "netsPanel");
            this.netsPanel.Name = "netsPanel";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelChoose);
            this.Controls.Add(this.netsPanel);
            this.Name = "CpuNetsConfigurationControl";
            this.ResumeLayout(false);
        }
    }
}
