/*
 * A wait dialog that stays on screen for at least minimumShow milliseconds. Show centres it on the
 * primary screen, shows it for the owner window identified by a handle, and records the start
 * time. CloseDelayed fills the progress bar. If the minimum time has not yet passed, it starts the
 * timer for the remaining time, and the timer tick closes the form. Losing focus brings the form
 * back to the front.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Evsatro.Devices.ProjectUpdate
{
    public class WaitForm : System.Windows.Forms.Form
    {
        private DateTime _startShow;
        /// <summary>
        /// In milliseconds.
        /// </summary>
        private const int minimumShow = 3000;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.Label waitLabel;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.PictureBox pbInfo;

        public WaitForm()
        {
            InitializeComponent();
            timer.Tick += OnTimerTick;
        }

        public int ProgressBar
        {
            get => progressBar.Value;
            set
            {
                progressBar.Value = value;
                // Refresh repaints the bar at once, since the caller may be blocking the message
                // loop.
                progressBar.Refresh();
            }
        }

        public void Show(IntPtr handle, string message, string title = null)
        {
            if (waitLabel.Text != message)
            {
                waitLabel.Text = message;
            }

            if (title != null)
                Text = title;

            // The form is centred on the primary screen, not on the owner window.
            int screenX = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - Width / 2;
            int screenY = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2 - Height / 2;
            Location = new Point(screenX, screenY);
            
            // Control.FromHandle returns null for a handle that does not belong to a .NET control,
            // and the form is then shown without an owner.
            Show(System.Windows.Forms.Control.FromHandle(handle));
            Refresh();
            // The handler is subscribed again on every Show call.
            LostFocus += WaitForm_LostFocus;
            _startShow = DateTime.Now;
        }

        public void CloseDelayed()
        {
            // The value is elapsed milliseconds. Example: after 1200 ms, the timer interval
            // becomes 3000 - 1200 = 1800.
            int secondsShown = (int)(DateTime.Now - _startShow).TotalMilliseconds;
            if (secondsShown < minimumShow)
            {
                progressBar.Value = 100;
                timer.Interval = minimumShow - secondsShown;
                //waiting for the rest time
                timer.Start();
                return;
            }

            CloseForm();
        }

        private void CloseForm()
        {
            progressBar.Value = 100;
            Refresh();
            Close();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped first so that it fires only once.
            timer.Stop();
            CloseForm();
        }

        private void WaitForm_LostFocus(object sender, EventArgs e)
        {
            BringToFront();
        }
        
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
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WaitForm));
                        mainLayout = new System.Windows.Forms.TableLayoutPanel();
                        waitLabel = new System.Windows.Forms.Label();
                        progressBar = new System.Windows.Forms.ProgressBar();
                        pbInfo = new System.Windows.Forms.PictureBox();
                        timer = new System.Windows.Forms.Timer(components);
                        mainLayout.SuspendLayout();
                        ((System.ComponentModel.ISupportInitialize)(pbInfo)).BeginInit();
                        this.SuspendLayout();
                        // 
                        // mainLayout
                        // 
                        resources.ApplyResources(mainLayout, "mainLayout");
                        mainLayout.Controls.Add(waitLabel, 1, 0);
                        mainLayout.Controls.Add(progressBar, 0, 1);
                        mainLayout.Controls.Add(pbInfo, 0, 0);
                        mainLayout.Name = "mainLayout";
                        mainLayout.UseWaitCursor = true;
                        // 
                        // waitLabel
                        // 
                        resources.ApplyResources(waitLabel, "waitLabel");
                        waitLabel.Name = "waitLabel";
                        waitLabel.UseWaitCursor = true;
                        // 
                        // progressBar
                        // 
                        mainLayout.SetColumnSpan(progressBar, 2);
                        resources.ApplyResources(progressBar, "progressBar");
                        progressBar.MaximumSize = new System.Drawing.Size(0, 20);
                        progressBar.Name = "progressBar";
                        progressBar.UseWaitCursor = true;
                        // 
                        // pbInfo
                        // 
                        resources.ApplyResources(pbInfo, "pbInfo");
                        pbInfo.Image = Evsatro.Devices.Properties.Resources.Info;
                        pbInfo.Name = "pbInfo";
                        pbInfo.TabStop = false;
                        pbInfo.UseWaitCursor = true;
                        // 
                        // WaitForm
                        // 
                        resources.ApplyResources(this, "$this");
                        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                        this.Controls.Add(mainLayout);
                        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                        MaximizeBox = false;
                        MinimizeBox = false;
                        Name = "WaitForm";
                        ShowIcon = false;
                        ShowInTaskbar = false;
                        UseWaitCursor = true;
                        mainLayout.ResumeLayout(false);
                        mainLayout.PerformLayout();
                        ((System.ComponentModel.ISupportInitialize)(pbInfo)).EndInit();
                        ResumeLayout(false);
                        PerformLayout();
        }
    }
}
