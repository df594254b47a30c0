/*
 * A wait dialog with a message, an icon and a progress bar, centered on the primary screen over a
 * parent window given by its handle. Show records when the dialog appeared. CloseDelayed closes it
 * at once if at least 3000 ms have passed; otherwise it fills the bar and starts a timer for the
 * remaining time, and the timer's tick stops the timer and closes the form. CloseDelayed relies on
 * Show having been called first to set the start time.
 */
namespace Evsatro.Devices.ProjectUpdate
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class WaitForm : Form
    {
        private DateTime _startShow;

        /// <summary>
        /// Minimum display time in milliseconds, shared by all instances.
        /// </summary>
        private static int minimumShow = 3000;

        private IContainer components;

        private TableLayoutPanel mainLayout;

        private Label waitLabel;

        private Timer timer;

        private ProgressBar progressBar;

        private PictureBox pbInfo;

        public WaitForm()
        {
            this.InitializeComponent();
            this.timer.Tick += new EventHandler(this.OnTimerTick);
        }

        public int ProgressBar
        {
            get
            {
                return this.progressBar.Value;
            }

            // The value must lie between the bar's Minimum and Maximum, or WinForms throws;
            // Refresh repaints the bar at once.
            set
            {
                this.progressBar.Value = value;
                this.progressBar.Refresh();
            }
        }

        public void Show(IntPtr handle, string message, string title)
        {
            if (this.waitLabel.Text != message)
            {
                this.waitLabel.Text = message;
            }

            if (title != null)
            {
                this.Text = title;
            }

            // For example, a 1920-pixel-wide screen and a 400-pixel-wide form give x = 960 − 200 =
            // 760.
            var x = (Screen.PrimaryScreen.Bounds.Width / 2) - (this.Width / 2);
            var y = (Screen.PrimaryScreen.Bounds.Height / 2) - (this.Height / 2);
            this.Location = new Point(x, y);

            this.Show(Control.FromHandle(handle));

            // Next line is for when process takes too much time, to still give a progression feedback.
            this.Refresh();

            // It appears that clicking outside the WaitForm could trigger the display of the parent window over the WaitForm
            // Not sure why. So bringing the WaitForm back to the front in this case could fix this.
            this.LostFocus += this.WaitForm_LostFocus;
            this._startShow = DateTime.Now;
        }

        public void CloseDelayed()
        {
            int ellapsedMilliseconds = (int)(DateTime.Now - this._startShow).TotalMilliseconds;

            if (ellapsedMilliseconds < minimumShow)
            {
                this.progressBar.Value = 100;
                // For example, a call made 1200 ms after Show sets the interval to 1800 ms.
                this.timer.Interval = minimumShow - ellapsedMilliseconds;
                this.timer.Start();
            }
            else
            {
                this.CloseForm();
            }
        }

        private void CloseForm()
        {
            this.progressBar.Value = 100;
            this.Refresh();
            this.Close();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            this.timer.Stop();
            this.CloseForm();
        }

        private void WaitForm_LostFocus(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        /// <summary>
        /// The timer belongs to components, so it is disposed here along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WaitForm));
            this.mainLayout = new TableLayoutPanel();
            this.waitLabel = new Label();
            this.progressBar = new ProgressBar();
            this.pbInfo = new PictureBox();
            this.timer = new Timer(this.components);
            this.mainLayout.SuspendLayout();
            ((ISupportInitialize)this.pbInfo).BeginInit();
            this.SuspendLayout();
            //
            // mainLayout
            //
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.waitLabel, 1, 0);
            this.mainLayout.Controls.Add(this.progressBar, 0, 1);
            this.mainLayout.Controls.Add(this.pbInfo, 0, 0);
            this.mainLayout.Name = "mainLayout";
            this.mainLayout.UseWaitCursor = true;
            //
            // waitLabel
            //
            resources.ApplyResources(this.waitLabel, "waitLabel");
            this.waitLabel.Name = "waitLabel";
            this.waitLabel.UseWaitCursor = true;
            //
            // progressBar
            //
            this.mainLayout.SetColumnSpan(this.progressBar, 2);
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.MaximumSize = new System.Drawing.Size(0, 20);
            this.progressBar.Name = "progressBar";
            this.progressBar.UseWaitCursor = true;
            //
            // pbInfo
            //
            resources.ApplyResources(this.pbInfo, "pbInfo");
            this.pbInfo.Image = Evsatro.Devices.Properties.Resources.Info;
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.TabStop = false;
            this.pbInfo.UseWaitCursor = true;
            //
            // WaitForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.UseWaitCursor = true;
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            ((ISupportInitialize)this.pbInfo).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
