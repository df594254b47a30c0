namespace MasterToolHadron
{
	partial class SplashForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1100:DoNotPrefixCallsWithBaseUnlessLocalImplementationExists", Justification = "The call to the Dispose() method must call the base class in order to ensure correct behavior.")]
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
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
            this._panel.BackColor = System.Drawing.Color.Black;
            this._panel.BackgroundImage = global::MasterToolHadron.Properties.Resources.Splash;
            this._panel.Controls.Add(this._progressBar);
            this._panel.Controls.Add(this._model);
            this._panel.Controls.Add(this.tableLayoutLicenseInfo);
            this._panel.Controls.Add(this._version);
            this._panel.Controls.Add(this._currentJobLabel);
            resources.ApplyResources(this._panel, "_panel");
            this._panel.Name = "_panel";
            // 
            // progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Animate = false;
            this._progressBar.BackColor = System.Drawing.Color.Transparent;
            this._progressBar.EndColor = System.Drawing.Color.Gray;
            this._progressBar.GlowColor = System.Drawing.Color.White;
            this._progressBar.Name = "_progressBar";
            this._progressBar.StartColor = System.Drawing.Color.Gray;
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
            this.tableLayoutLicenseInfo.Controls.Add(this.label2, 0, 1);
            this.tableLayoutLicenseInfo.Controls.Add(this._code, 1, 1);
            this.tableLayoutLicenseInfo.Controls.Add(this.label3, 0, 2);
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Name = "label2";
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
            // $this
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

		private System.Windows.Forms.Label _currentJobLabel;
		private System.Windows.Forms.Panel _panel;
		private System.Windows.Forms.Label _version;
		private System.Windows.Forms.Label _model;
		private System.Windows.Forms.Label _licensedTo;
		private System.Windows.Forms.Label _companyName;
		private System.Windows.Forms.Label _code;
		private System.Windows.Forms.Label _validUntil;
		private System.Windows.Forms.TableLayoutPanel tableLayoutLicenseInfo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private Evsatro.Forms.ProgressBar _progressBar;
	}
}
