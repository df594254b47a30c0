using System;
using System.Windows.Forms;

namespace Evsatro.Devices.ProjectUpdate
{
    /// <summary>
    /// A form to show while the tool update the project.
    /// </summary>
    public partial class WaitForm : Form
    {
        /// <summary>
        /// Minimum time to display the wait form.
        /// </summary>
        private static int minimumShow = 3000; // in miliseconds

        /// <summary>
        /// When the form is shown.
        /// </summary>
        private DateTime _startShow;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitForm"/> class.
        /// </summary>
        public WaitForm()
        {
            // The timer only closes the form after CloseDelayed has started it.
            InitializeComponent();
            timer.Tick += new EventHandler(OnTimerTick);
        }

        #region public members

        /// <summary>
        /// Gets or sets the progress bar itself.
        /// </summary>
        public int ProgressBar
        {
            get { return this.progressBar.Value; }
            set
            {
                // Value must lie within the bar's Minimum and Maximum, or the setter throws.
                // Refresh repaints at once because the UI thread is busy with the update.
                this.progressBar.Value = value;
                this.progressBar.Refresh();
            }
        }

        /// <summary>
        /// Shows up a window with a message, given a handle to attach the form to and a tittle for the form.
        /// </summary>
        /// <param name="handle">Window handle for the form.</param>
        /// <param name="message">Progress message.</param>
        /// <param name="title">Form title.</param>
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

            // Centers on the primary screen regardless of the owner window. For example, a
            // 1920-pixel width and a 400-pixel form give x = 760.
            int x = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2) - (this.Width / 2);
            int y = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2) - (this.Height / 2);
            this.Location = new System.Drawing.Point(x, y);

            // Control.FromHandle returns null for a handle not owned by a Windows Forms control,
            // and then the form is shown without an owner.
            Show(System.Windows.Forms.Control.FromHandle(handle));
            this.Refresh();
            // Each call to Show adds another LostFocus handler.
            this.LostFocus += new EventHandler(this.WaitForm_LostFocus);
            // The minimum display time is counted from here, after the form has been shown and
            // painted.
            this._startShow = DateTime.Now;
        }

        /// <summary>
        /// Close the form only when a minimum of time is passed scince it was shown.
        /// </summary>
        public void CloseDelayed()
        {
            // Example: closing 1200 ms after showing gives a timer interval of 1800. Because
            // elapses < minimumShow, the interval is always at least 1.
            int elapses = (int)(DateTime.Now - this._startShow).TotalMilliseconds;

            if (elapses < minimumShow)
            {
                this.progressBar.Value = 100;
                this.timer.Interval = minimumShow - elapses;
                this.timer.Start();
            }
            else
            {
                this.CloseForm();
            }
        }
        #endregion // public members

        #region private members

        /// <summary>
        /// Close the form no matter what time is has been shown.
        /// </summary>
        private void CloseForm()
        {
            this.progressBar.Value = 100;
            this.Refresh();
            this.Close();
        }

        /// <summary>
        /// Fires when the minimum time the form should be shown.
        /// </summary>
        /// <param name="sender">The olny one that fires this is the delayBackgroud.</param>
        /// <param name="e">EventArgs.</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped first so it fires only once.
            this.timer.Stop();
            this.CloseForm();
        }

        /// <summary>
        /// Give the focus back to the form that was LostFocus.
        /// </summary>
        /// <param name="sender">Form that Lost his focus.</param>
        /// <param name="e">EventArgs</param>
        private void WaitForm_LostFocus(object sender, EventArgs e)
        {
            this.BringToFront();
        }
        #endregion // private members
    }
}
