/*
 * Splash window implementing ISplash. SetStatusInfo stores the current job and counts from any
 * thread, and PropertiesChanged moves to the UI thread to update the label and progress bar. On
 * Load the form fills in the version, the operation mode and, for a valid license, the company,
 * serial and days left. The parameterless constructor takes layout and colours from
 * ProductOEMCustomization, while the SplashOptions constructor takes them all from the caller.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Key;
using Evsatro.Forms;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace MasterTool
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "It has a lot of use interface elements")]
    public class SplashForm : System.Windows.Forms.Form, ISplash
    {
        /// <summary>
        /// These locations replace the designer's ones. In the non-Veltebex layout the job label
        /// and bar sit 28 pixels higher (303 to 275, 320 to 292), and the model, license table and
        /// version move 50 up and 9 right, for example 367,161 to 376,111.
        /// </summary>
        public SplashForm()
        {
            InitializeComponent();
            _panel.BackgroundImage = ProductOEMCustomization.SplashForm;

            if (ProductOEMCustomization.IsVeltebex)
            {
                _currentJobLabel.Location = new Point(49, 303);
                _progressBar.Location = new Point(49, 320);
                _model.Location = new Point(367, 161);
                tableLayoutLicenseInfo.Location = new Point(470, 217);
                _version.Location = new Point(368, 178);
            }
            else
            {
                _currentJobLabel.Location = new Point(49, 275);
                _progressBar.Location = new Point(49, 292);
                _model.Location = new Point(376, 111);
                tableLayoutLicenseInfo.Location = new Point(479, 167);
                _version.Location = new Point(377, 128);

                // The designer colours these labels white; this branch turns them black, including
                // the caption labels in the license table.
                _model.ForeColor = Color.Black;
                _version.ForeColor = Color.Black;
                _licensedTo.ForeColor = Color.Black;
                _companyName.ForeColor = Color.Black;
                _serialNumber.ForeColor = Color.Black;
                _code.ForeColor = Color.Black;
                _lincenseTime.ForeColor = Color.Black;
                _validUntil.ForeColor = Color.Black;

                _currentJobLabel.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Lays the splash out as the product's user interface set it up.
        /// </summary>
        public SplashForm(SplashOptions options)
        {
            InitializeComponent();
            // Every image, position, colour, icon and title comes from options, and nothing is
            // read from ProductOEMCustomization.
            _panel.BackgroundImage = options.BackgroundImage;
            _panel.BackgroundImageLayout = options.StretchBackgroundImage ? ImageLayout.Stretch : ImageLayout.None;
            _currentJobLabel.Location = options.CurrentJobLocation;
            _progressBar.Location = options.ProgressBarLocation;
            _model.Location = options.ModelLocation;
            tableLayoutLicenseInfo.Location = options.LicenseInfoLocation;
            _version.Location = options.VersionLocation;

            _currentJobLabel.ForeColor = options.CurrentJobForeColor;
            _model.ForeColor = options.ModelForeColor;
            _version.ForeColor = options.VersionForeColor;
            // Every control in the table gets this colour, so captions and values match.
            foreach (Control label in tableLayoutLicenseInfo.Controls)
            {
                label.ForeColor = options.LicenseInfoForeColor;
            }
            // Using the same start and end colour gives a bar of one colour.
            _progressBar.StartColor = options.ProgressBarColor;
            _progressBar.EndColor = options.ProgressBarColor;
            Icon = options.FormIcon;
            Text = options.FormTextName;
        }

        /// <summary>
        /// Last values passed to SetStatusInfo. They are written on the caller's thread and read by
        /// PropertiesChanged on the UI thread.
        /// </summary>
        private string _currentJob;
        private int _completedJobs;
        private int _totalJobs;

        public void SetStatusInfo(string currentJob, int completedJobs, int totalJobs)
        {
            this._currentJob = currentJob;
            this._completedJobs = completedJobs;
            this._totalJobs = totalJobs;
            PropertiesChanged();
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        private void PropertiesChanged()
        {
            // Invoke runs this method again on the form's thread and waits for it to finish, and
            // the return keeps the calling thread from touching the controls.
            if (this.InvokeRequired)
            {
                // Redirige a la tarea principal
                this.Invoke(new MethodInvoker(PropertiesChanged));
                return;
            }
            _currentJobLabel.Text = _currentJob;
            this._progressBar.MinValue = 0;
            // Max keeps the range at least 0 to 1, so a totalJobs of 0 gives MaxValue 1 and Value
            // 0 rather than a 0 to 0 range.
            this._progressBar.MaxValue = Math.Max(1, _totalJobs);
            this._progressBar.Value = _completedJobs;

            // Processes pending window messages so the new text and bar paint even if the UI
            // thread goes straight back to other work.
            Application.DoEvents();
        }

        private void SplashForm_Load(object sender, EventArgs e)
        {
            SoftwareInformation.Instance.License = null;
            LicenseKey ck_ = SoftwareInformation.Instance.License;

            _version.Text = SoftwareInformation.CurrentVersion.ToLongVersionString();
            // The model is filled before IsValid is tested, so it also shows for an invalid
            // license.
            _model.Text = OperationModesToString.ToString(ck_.ProductCode.OperationMode);

            if (ck_.IsValid)
            {
                _companyName.Text = ck_.Company;
                _code.Text = ck_.SerialNumber;

                if (ck_.NeverExpires)
                {
                    _validUntil.Text = Evsatro.Resources.Strings.SplashForm_LicenseNoExpiration;
                }
                else
                {
                    // TimeSpan.Days drops the fraction, and one is added to it: an expiry 2.5 days
                    // ahead shows 3, and an expiry later today shows 1.
                    _validUntil.Text = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.SplashForm_LicenseTime, (ck_.ExpirationDate.Value - DateTime.Now).Days + 1);
                }
            }
            else
            {
                // An invalid license hides the whole table, captions included, so only the model
                // and version remain.
                tableLayoutLicenseInfo.Visible = false;
            }
        }

        #region Windows Form Designer generated code 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The background image set here is replaced by both constructors, which also override
        /// locations and colours. The Lime TransparencyKey makes any lime pixels see-through.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
            this._currentJobLabel = new System.Windows.Forms.Label();
            this._panel = new System.Windows.Forms.Panel();
            this._progressBar = new Evsatro.Forms.ProgressBar();
            this._model = new System.Windows.Forms.Label();
            this.tableLayoutLicenseInfo = new System.Windows.Forms.TableLayoutPanel();
            this._validUntil = new System.Windows.Forms.Label();
            this._companyName = new System.Windows.Forms.Label();
            this._licensedTo = new System.Windows.Forms.Label();
            this._lincenseTime = new System.Windows.Forms.Label();
            this._serialNumber = new System.Windows.Forms.Label();
            this._code = new System.Windows.Forms.Label();
            this._version = new System.Windows.Forms.Label();
            this._panel.SuspendLayout();
            this.tableLayoutLicenseInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // _currentJobLabel
            // 
            resources.ApplyResources(this._currentJobLabel, "_currentJobLabel");
            this._currentJobLabel.BackColor = System.Drawing.Color.Transparent;
            this._currentJobLabel.ForeColor = System.Drawing.Color.White;
            this._currentJobLabel.Name = "_currentJobLabel";
            // 
            // _panel
            // 
            this._panel.BackColor = System.Drawing.Color.White;
            this._panel.BackgroundImage = global::MasterTool.Properties.Resources.SplashScreen_2013_revb;
            this._panel.Controls.Add(this._currentJobLabel);
            this._panel.Controls.Add(this._progressBar);
            this._panel.Controls.Add(this._model);
            this._panel.Controls.Add(this.tableLayoutLicenseInfo);
            this._panel.Controls.Add(this._version);
            resources.ApplyResources(this._panel, "_panel");
            this._panel.Name = "_panel";
            // 
            // _progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Animate = false;
            this._progressBar.BackColor = System.Drawing.Color.Transparent;
            this._progressBar.EndColor = System.Drawing.Color.DeepSkyBlue;
            this._progressBar.Name = "_progressBar";
            this._progressBar.StartColor = System.Drawing.Color.DeepSkyBlue;
            // 
            // _model
            // 
            resources.ApplyResources(this._model, "_model");
            this._model.BackColor = System.Drawing.Color.Transparent;
            this._model.ForeColor = System.Drawing.Color.White;
            this._model.Name = "_model";
            // 
            // tableLayoutLicenseInfo
            // 
            resources.ApplyResources(this.tableLayoutLicenseInfo, "tableLayoutLicenseInfo");
            this.tableLayoutLicenseInfo.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutLicenseInfo.Controls.Add(this._companyName, 1, 0);
            this.tableLayoutLicenseInfo.Controls.Add(this._licensedTo, 0, 0);
            this.tableLayoutLicenseInfo.Controls.Add(this._serialNumber, 0, 1);
            this.tableLayoutLicenseInfo.Controls.Add(this._code, 1, 1);
            this.tableLayoutLicenseInfo.Controls.Add(this._lincenseTime, 0, 2);
            this.tableLayoutLicenseInfo.Controls.Add(this._validUntil, 1, 2);
            this.tableLayoutLicenseInfo.Name = "tableLayoutLicenseInfo";
            // 
            // _validUntil
            // 
            resources.ApplyResources(this._validUntil, "_validUntil");
            this._validUntil.BackColor = System.Drawing.Color.Transparent;
            this._validUntil.ForeColor = System.Drawing.Color.White;
            this._validUntil.Name = "_validUntil";
            // 
            // _companyName
            // 
            resources.ApplyResources(this._companyName, "_companyName");
            this._companyName.BackColor = System.Drawing.Color.Transparent;
            this._companyName.ForeColor = System.Drawing.Color.White;
            this._companyName.Name = "_companyName";
            // 
            // _licensedTo
            // 
            this._licensedTo.BackColor = System.Drawing.Color.Transparent;
            this._licensedTo.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this._licensedTo, "_licensedTo");
            this._licensedTo.Name = "_licensedTo";
            // 
            // _lincenseTime
            // 
            resources.ApplyResources(this._lincenseTime, "_lincenseTime");
            this._lincenseTime.ForeColor = System.Drawing.Color.White;
            this._lincenseTime.Name = "_lincenseTime";
            // 
            // _serialNumber
            // 
            resources.ApplyResources(this._serialNumber, "_serialNumber");
            this._serialNumber.ForeColor = System.Drawing.Color.White;
            this._serialNumber.Name = "_serialNumber";
            // 
            // _code
            // 
            resources.ApplyResources(this._code, "_code");
            this._code.BackColor = System.Drawing.Color.Transparent;
            this._code.ForeColor = System.Drawing.Color.White;
            this._code.Name = "_code";
            // 
            // _version
            // 
            this._version.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._version, "_version");
            this._version.ForeColor = System.Drawing.Color.White;
            this._version.Name = "_version";
            // 
            // SplashForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.TransparencyKey = System.Drawing.Color.Lime;
            this.Load += new System.EventHandler(this.SplashForm_Load);
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            this.tableLayoutLicenseInfo.ResumeLayout(false);
            this.tableLayoutLicenseInfo.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;

        public Evsatro.Forms.ProgressBar _progressBar;

        private System.Windows.Forms.Label _currentJobLabel;
        private System.Windows.Forms.Label _version;
        private System.Windows.Forms.Label _model;
        private System.Windows.Forms.Label _licensedTo;
        private System.Windows.Forms.Label _companyName;
        private System.Windows.Forms.Label _code;
        private System.Windows.Forms.Label _validUntil;
        private System.Windows.Forms.TableLayoutPanel tableLayoutLicenseInfo;
        private System.Windows.Forms.Label _serialNumber;
        private System.Windows.Forms.Label _lincenseTime;
        private System.Windows.Forms.Panel _panel;
    }
}
