using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Key;

using Evsatro;
using Evsatro.Utilities;

namespace MasterToolHadron
{
    /// <summary>
    /// Provides a window that will look like a traditional program splash window
    /// </summary>
    public partial class SplashForm : Form
    {
        #region Data Members

        /// <summary>
        /// Last reported status, kept so PropertiesChanged can run without arguments when
        /// marshalled.
        /// </summary>
        string _currentJob;
        int _completedJobs;
        int _totalJobs;

        #endregion

        #region Construction

        public SplashForm()
        {
            InitializeComponent();

            Icon = Evsatro.Utilities.ProductOEMCustomization.Icon;
            Text = Evsatro.Utilities.ProductOEMCustomization.Name;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the text on the splash window
        /// </summary>
        /// <param name="currentJob">The current job being done</param>
        /// <param name="completedJobs">Number of jobs completed so far</param>
        /// <param name="totalJobs">The total number of jobs we need to do</param>
        public void SetStatusInfo(String currentJob, int completedJobs, int totalJobs)
        {
            _currentJob = currentJob;
            _completedJobs = completedJobs;
            _totalJobs = totalJobs;

            PropertiesChanged();
        }

        /// <summary>
        /// Handles changes in our properties.
        /// </summary>
        void PropertiesChanged()
        {
            // Callers may report progress from another thread. Invoke runs this again on the UI
            // thread and waits for it, and the return keeps the controls from being touched off
            // that thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(PropertiesChanged));
                return;
            }

            _currentJobLabel.Text = _currentJob;

            _progressBar.MinValue = 0;
            // Keeps the range at least 1 wide, so a total of 0 or less still gives MaxValue 1
            // instead of an empty range.
            _progressBar.MaxValue = Math.Max(1, _totalJobs);

            _progressBar.Value = _completedJobs;

            // Sometimes we need to flash paint the controls so make sure this happens
            Application.DoEvents();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Update the labels in our form
        /// </summary>
        private void SplashForm_Load(object sender, EventArgs e)
        {
            SoftwareInformation.Instance.License = null;
            LicenseKey l = SoftwareInformation.Instance.License;

            _version.Text = SoftwareInformation.CurrentVersion.ToLongVersionString();

            _model.Text = l.ProductCode.LicenseName;

            // check if we have to show licensing information at all
            if (l.IsValid)
            {
                _companyName.Text = l.Company;
                _code.Text = l.SerialNumber;

                // Days left are the whole days until expiry plus one, so 2.5 days left shows 3 and
                // an expiry later today shows 1. ExpirationDate must have a value whenever
                // NeverExpires is false.
                if (l.NeverExpires)
                    _validUntil.Text = Strings.SplashForm_LicenseNoExpiration;
                else
                    _validUntil.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        Strings.SplashForm_LicenseTime, (l.ExpirationDate.Value - DateTime.Now).Days + 1);
            }
            else
            {
                // if not, hide those labels
                tableLayoutLicenseInfo.Visible = false;
            }
        }
        #endregion

    }
}
