/*
 * Shows a progress bar while system instances are created. Program passes ShowProgress as the
 * callback to CreateSystemInstances, which reports each step, and hides the form once startup
 * ends.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.VisualStylesEditor
{
    public class SplashForm : Form
    {
        private Label _label1;
        private ProgressBar _progressBar;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public SplashForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Matches the CreateSystemInstancesCallback signature, and calls from another thread are
        /// re-sent to the UI thread through Invoke. The bar is scaled to nTotal, so 3 of 12 fills a
        /// quarter. DoEvents lets it repaint while the caller keeps the UI thread busy. Exceptions
        /// are swallowed, such as the ArgumentOutOfRangeException when nCurrent exceeds nTotal, so
        /// a display problem cannot abort startup.
        /// </summary>
        internal void ShowProgress(PELTELOR.ElreVia.Core.Components.PlugInName plugInName, Guid typeGuid, int nCurrent, int nTotal)
        {
            if (InvokeRequired)
            {
                Invoke(new CreateSystemInstancesCallback(ShowProgress), new object[] { plugInName, typeGuid, nCurrent, nTotal});
                return;
            }
            // Don't know whether any exception will be thrown, so let's play safe
            try
            {
                _progressBar.Minimum = 0;
                _progressBar.Maximum = nTotal;
                _progressBar.Value = nCurrent;
                Application.DoEvents();
            }
            catch
            {}
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
            this._label1 = new System.Windows.Forms.Label();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // _label1
            // 
            resources.ApplyResources(this._label1, "_label1");
            this._label1.Name = "_label1";
            // 
            // _progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Name = "_progressBar";
            // 
            // SplashForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
