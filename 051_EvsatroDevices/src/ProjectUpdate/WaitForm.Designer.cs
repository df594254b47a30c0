namespace Evsatro.Devices.ProjectUpdate
{
    /// <summary>
    /// Designer part of the wait form.
    /// </summary>
    public partial class WaitForm
    {
        /// <summary>
        /// Container of the form components.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Layout holding the form controls.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel mainLayout;

        /// <summary>
        /// Label showing the progress message.
        /// </summary>
        private System.Windows.Forms.Label waitLabel;

        /// <summary>
        /// Timer delaying the closing of the form.
        /// </summary>
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// Progress of the update.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar;

        /// <summary>
        /// Information icon.
        /// </summary>
        private System.Windows.Forms.PictureBox pbInfo;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the form controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitForm));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.waitLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.mainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pbInfo).BeginInit();
            this.SuspendLayout();

            // mainLayout
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.waitLabel, 1, 0);
            this.mainLayout.Controls.Add(this.progressBar, 0, 1);
            this.mainLayout.Controls.Add(this.pbInfo, 0, 0);
            this.mainLayout.Name = "mainLayout";
            this.mainLayout.UseWaitCursor = true;

            // waitLabel
            resources.ApplyResources(this.waitLabel, "waitLabel");
            this.waitLabel.Name = "waitLabel";
            this.waitLabel.UseWaitCursor = true;

            // progressBar
            this.mainLayout.SetColumnSpan(this.progressBar, 2);
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.MaximumSize = new System.Drawing.Size(0, 20);
            this.progressBar.Name = "progressBar";
            this.progressBar.UseWaitCursor = true;

            // pbInfo
            resources.ApplyResources(this.pbInfo, "pbInfo");
            this.pbInfo.Image = Evsatro.Devices.Properties.Resources.Info;
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.TabStop = false;
            this.pbInfo.UseWaitCursor = true;

            // WaitForm
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.UseWaitCursor = true;
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.pbInfo).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
