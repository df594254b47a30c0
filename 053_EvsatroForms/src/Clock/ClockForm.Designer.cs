namespace Evsatro.Forms.Clock
{
    partial class ClockForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClockForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.plcDatePicker = new System.Windows.Forms.DateTimePicker();
            this.computerDatePicker = new System.Windows.Forms.DateTimePicker();
            this.userDatePicker = new System.Windows.Forms.DateTimePicker();
            this.btnWriteToPLCForComputer = new System.Windows.Forms.Button();
            this.plcTimePicker = new System.Windows.Forms.DateTimePicker();
            this.computerTimePicker = new System.Windows.Forms.DateTimePicker();
            this.userTimePicker = new System.Windows.Forms.DateTimePicker();
            this.btnWriteToPLCForSet = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.UpdatePlcTime = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.plcDatePicker, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.computerDatePicker, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.userDatePicker, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.btnWriteToPLCForComputer, 3, 1);
            this.tableLayoutPanel2.Controls.Add(this.plcTimePicker, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.computerTimePicker, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.userTimePicker, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.btnWriteToPLCForSet, 3, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // plcDatePicker
            // 
            resources.ApplyResources(this.plcDatePicker, "plcDatePicker");
            this.plcDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.plcDatePicker.MaxDate = new System.DateTime(2111, 1, 9, 0, 0, 0, 0);
            this.plcDatePicker.MinDate = new System.DateTime(1969, 12, 31, 0, 0, 0, 0);
            this.plcDatePicker.Name = "plcDatePicker";
            // 
            // computerDatePicker
            // 
            resources.ApplyResources(this.computerDatePicker, "computerDatePicker");
            this.computerDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.computerDatePicker.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.computerDatePicker.MinDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            this.computerDatePicker.Name = "computerDatePicker";
            // 
            // userDatePicker
            // 
            resources.ApplyResources(this.userDatePicker, "userDatePicker");
            this.userDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.userDatePicker.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.userDatePicker.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.userDatePicker.Name = "userDatePicker";
            this.userDatePicker.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            // 
            // btnWriteToPLCForComputer
            // 
            resources.ApplyResources(this.btnWriteToPLCForComputer, "btnWriteToPLCForComputer");
            this.btnWriteToPLCForComputer.Name = "btnWriteToPLCForComputer";
            this.btnWriteToPLCForComputer.UseVisualStyleBackColor = true;
            // 
            // plcTimePicker
            // 
            resources.ApplyResources(this.plcTimePicker, "plcTimePicker");
            this.plcTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.plcTimePicker.Name = "plcTimePicker";
            this.plcTimePicker.ShowUpDown = true;
            // 
            // computerTimePicker
            // 
            resources.ApplyResources(this.computerTimePicker, "computerTimePicker");
            this.computerTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.computerTimePicker.Name = "computerTimePicker";
            this.computerTimePicker.ShowUpDown = true;
            // 
            // userTimePicker
            // 
            resources.ApplyResources(this.userTimePicker, "userTimePicker");
            this.userTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.userTimePicker.Name = "userTimePicker";
            this.userTimePicker.ShowUpDown = true;
            // 
            // btnWriteToPLCForSet
            // 
            resources.ApplyResources(this.btnWriteToPLCForSet, "btnWriteToPLCForSet");
            this.btnWriteToPLCForSet.Name = "btnWriteToPLCForSet";
            this.btnWriteToPLCForSet.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonOK);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // ClockForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClockForm";
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        public System.Windows.Forms.Button btnWriteToPLCForComputer;
        public System.Windows.Forms.Button btnWriteToPLCForSet;
        public System.Windows.Forms.DateTimePicker plcDatePicker;
        public System.Windows.Forms.DateTimePicker computerDatePicker;
        public System.Windows.Forms.DateTimePicker userDatePicker;
        public System.Windows.Forms.DateTimePicker plcTimePicker;
        public System.Windows.Forms.DateTimePicker computerTimePicker;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.DateTimePicker userTimePicker;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.Timer UpdatePlcTime;
    }
}
