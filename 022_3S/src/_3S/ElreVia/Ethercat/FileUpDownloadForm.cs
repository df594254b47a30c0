/*
 * Modal dialog that collects a file name and a 32-bit password entered in hexadecimal. The OK and
 * Cancel buttons close it with their DialogResult, and callers then read FileName and Password.
 */
using System;
using System.Windows.Forms;

using _3S.ElreVia;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core;

namespace _3S.ElreVia.Ethercat
{
    public class FileUpDownloadForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button _btOk;
        private Button _btCancel;
        private Label label1;
        private Label label2;
        private NumericUpDown _numPassword;
        private TextBox _tbString;

        public FileUpDownloadForm()
        {
            InitializeComponent();

            // This runs after InitializeComponent, so it replaces the designer's range and resets
            // the designer's initial value of 10 to 0. With an Increment of 256, each arrow step
            // changes the hex value by 0x100.
            _numPassword.Minimum = 0;
            _numPassword.Maximum = UInt32.MaxValue;
            _numPassword.Increment = 256;
            _numPassword.Value = 0;
        }

        internal string FileName
        {
            get { return _tbString.Text; }
            set { _tbString.Text = value; }
        }
        internal uint Password
        {
            get
            {
                // Any conversion failure is swallowed and reported as 0, so callers cannot tell a
                // real 0 from an unreadable value.
                try
                {
                    return (UInt32)_numPassword.Value;
                }
                catch
                {
                }
                return 0;
            }
            set
            {
                // If the control rejects the value, the exception is ignored and the previous
                // value stays.
                try
                {
                    _numPassword.Value = (Decimal)value;
                }
                catch
                {
                }
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileUpDownloadForm));
            this._btOk = new Button();
            this._btCancel = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this._numPassword = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._tbString = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this._numPassword)).BeginInit();
            this.SuspendLayout();
            // 
            // _btOk
            // 
            resources.ApplyResources(this._btOk, "_btOk");
            this._btOk.DialogResult = DialogResult.OK;
            this._btOk.Name = "_btOk";
            this._btOk.UseVisualStyleBackColor = true;
            // 
            // _btCancel
            // 
            resources.ApplyResources(this._btCancel, "_btCancel");
            this._btCancel.DialogResult = DialogResult.Cancel;
            this._btCancel.Name = "_btCancel";
            this._btCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _numPassword
            // 
            this._numPassword.Hexadecimal = true;
            resources.ApplyResources(this._numPassword, "_numPassword");
            this._numPassword.Name = "_numPassword";
            this._numPassword.Value = 10;
            // 
            // _tbString
            // 
            resources.ApplyResources(this._tbString, "_tbString");
            this._tbString.Name = "_tbString";
            // 
            // FileUpDownloadForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._tbString);
            this.Controls.Add(this._numPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._btCancel);
            this.Controls.Add(this._btOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileUpDownloadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this._numPassword)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
