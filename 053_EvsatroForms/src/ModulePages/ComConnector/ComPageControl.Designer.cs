namespace Evsatro.Forms.ModulePages.ComConnector
{
    public partial class ComPageControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gpbSerialPort;
        private System.Windows.Forms.TableLayoutPanel gpbSerialPortLayout;
        private System.Windows.Forms.ComboBox cmbDataBits;
        private System.Windows.Forms.ComboBox cmbBaudrate;
        private System.Windows.Forms.ComboBox cmbStopBits;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel11;
        private System.Windows.Forms.ComboBox cmbParity;
        private System.Windows.Forms.ComboBox cmbMode;
        private System.Windows.Forms.Button btnAdvanced;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.Label lblParity;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.Label lblNStopBits;
        private System.Windows.Forms.Label lblBaudrate;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblNDataBits;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ErrorProvider errorProvider;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComPageControl));
            this.gpbSerialPort = new System.Windows.Forms.GroupBox();
            this.gpbSerialPortLayout = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel11 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.cmbParity = new System.Windows.Forms.ComboBox();
            this.cmbMode = new System.Windows.Forms.ComboBox();
            this.cmbBaudrate = new System.Windows.Forms.ComboBox();
            this.cmbStopBits = new System.Windows.Forms.ComboBox();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.cmbDataBits = new System.Windows.Forms.ComboBox();
            this.lblParity = new System.Windows.Forms.Label();
            this.lblMode = new System.Windows.Forms.Label();
            this.lblNStopBits = new System.Windows.Forms.Label();
            this.lblBaudrate = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblNDataBits = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gpbSerialPort.SuspendLayout();
            this.gpbSerialPortLayout.SuspendLayout();
            this.flowLayoutPanel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
            this.SuspendLayout();

            // gpbSerialPort
            this.gpbSerialPort.Controls.Add(this.gpbSerialPortLayout);
            resources.ApplyResources(this.gpbSerialPort, "gpbSerialPort");
            this.gpbSerialPort.Name = "gpbSerialPort";
            this.gpbSerialPort.TabStop = false;

            // gpbSerialPortLayout
            resources.ApplyResources(this.gpbSerialPortLayout, "gpbSerialPortLayout");
            this.gpbSerialPortLayout.Controls.Add(this.flowLayoutPanel11, 2, 7);
            this.gpbSerialPortLayout.Controls.Add(this.cmbParity, 0, 5);
            this.gpbSerialPortLayout.Controls.Add(this.cmbMode, 2, 5);
            this.gpbSerialPortLayout.Controls.Add(this.cmbBaudrate, 0, 3);
            this.gpbSerialPortLayout.Controls.Add(this.cmbStopBits, 2, 3);
            this.gpbSerialPortLayout.Controls.Add(this.cmbType, 0, 1);
            this.gpbSerialPortLayout.Controls.Add(this.cmbDataBits, 2, 1);
            this.gpbSerialPortLayout.Controls.Add(this.lblParity, 0, 4);
            this.gpbSerialPortLayout.Controls.Add(this.lblMode, 2, 4);
            this.gpbSerialPortLayout.Controls.Add(this.lblNStopBits, 2, 2);
            this.gpbSerialPortLayout.Controls.Add(this.lblBaudrate, 0, 2);
            this.gpbSerialPortLayout.Controls.Add(this.lblType, 0, 0);
            this.gpbSerialPortLayout.Controls.Add(this.lblNDataBits, 2, 0);
            this.gpbSerialPortLayout.Name = "gpbSerialPortLayout";

            // flowLayoutPanel11
            resources.ApplyResources(this.flowLayoutPanel11, "flowLayoutPanel11");
            this.flowLayoutPanel11.Controls.Add(this.btnAdvanced);
            this.flowLayoutPanel11.Name = "flowLayoutPanel11";

            // btnAdvanced
            resources.ApplyResources(this.btnAdvanced, "btnAdvanced");
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.UseVisualStyleBackColor = true;
            this.btnAdvanced.Click += new System.EventHandler(this.BtnAdvanced_Click);

            // cmbParity
            resources.ApplyResources(this.cmbParity, "cmbParity");
            this.cmbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbParity.FormattingEnabled = true;
            this.cmbParity.Name = "cmbParity";

            // cmbMode
            resources.ApplyResources(this.cmbMode, "cmbMode");
            this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode.FormattingEnabled = true;
            this.cmbMode.Name = "cmbMode";

            // cmbBaudrate
            resources.ApplyResources(this.cmbBaudrate, "cmbBaudrate");
            this.cmbBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudrate.FormattingEnabled = true;
            this.cmbBaudrate.Name = "cmbBaudrate";

            // cmbStopBits
            resources.ApplyResources(this.cmbStopBits, "cmbStopBits");
            this.cmbStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStopBits.FormattingEnabled = true;
            this.cmbStopBits.Name = "cmbStopBits";
            this.cmbStopBits.Validating += new System.ComponentModel.CancelEventHandler(this.CmbDataBitsStopBits_Validating);

            // cmbType
            resources.ApplyResources(this.cmbType, "cmbType");
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Name = "cmbType";

            // cmbDataBits
            resources.ApplyResources(this.cmbDataBits, "cmbDataBits");
            this.cmbDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataBits.FormattingEnabled = true;
            this.cmbDataBits.Name = "cmbDataBits";
            this.cmbDataBits.Validating += new System.ComponentModel.CancelEventHandler(this.CmbDataBitsStopBits_Validating);

            // lblParity
            resources.ApplyResources(this.lblParity, "lblParity");
            this.lblParity.Name = "lblParity";

            // lblMode
            resources.ApplyResources(this.lblMode, "lblMode");
            this.lblMode.Name = "lblMode";

            // lblNStopBits
            resources.ApplyResources(this.lblNStopBits, "lblNStopBits");
            this.lblNStopBits.Name = "lblNStopBits";

            // lblBaudrate
            resources.ApplyResources(this.lblBaudrate, "lblBaudrate");
            this.lblBaudrate.Name = "lblBaudrate";

            // lblType
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";

            // lblNDataBits
            resources.ApplyResources(this.lblNDataBits, "lblNDataBits");
            this.lblNDataBits.Name = "lblNDataBits";

            // errorProvider
            this.errorProvider.ContainerControl = this;

            // ComPageControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.Controls.Add(this.gpbSerialPort);
            this.Name = "ComPageControl";
            this.gpbSerialPort.ResumeLayout(false);
            this.gpbSerialPort.PerformLayout();
            this.gpbSerialPortLayout.ResumeLayout(false);
            this.gpbSerialPortLayout.PerformLayout();
            this.flowLayoutPanel11.ResumeLayout(false);
            this.flowLayoutPanel11.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
            this.ResumeLayout(false);
        }
    }
}
