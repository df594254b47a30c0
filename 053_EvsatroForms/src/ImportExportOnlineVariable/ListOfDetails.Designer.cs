namespace Evsatro.Forms.ImportExportOnlineVariable
{
    partial class ListOfDetails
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListOfDetails));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbDetails = new System.Windows.Forms.ListBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.lbDetails);
            this.panel1.Name = "panel1";
            // 
            // lbDetails
            // 
            this.lbDetails.BackColor = System.Drawing.SystemColors.InactiveBorder;
            resources.ApplyResources(this.lbDetails, "lbDetails");
            this.lbDetails.FormattingEnabled = true;
            this.lbDetails.Name = "lbDetails";
            // 
            // ListOfDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListOfDetails";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox lbDetails;
    }
}
