/*
 * A modal dialog for one FMMU channel. A caller fills it with SetFMMU, and the user edits the
 * numeric fields and checkboxes. Once the OK button closes it with DialogResult.OK, the caller
 * reads the values back with GetFMMU. The read and write checkboxes map to bits 1 and 2 of
 * byAccess, and the enable checkbox to dwFlags equal to 1.
 */
namespace _3S.ElreVia.Ethercat
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class FormFMMU : Form
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private _3S.ElreVia.Ethercat.Controls.NumericalHexControl _tbGlobStartAddr;
        private NumericUpDown _tbLength;
        private NumericUpDown _tbStartBit;
        private NumericUpDown _tbEndBit;
        private _3S.ElreVia.Ethercat.Controls.NumericalHexControl _tbPhysStartAddr;
        private NumericUpDown _tbLogStartBit;
        private Button button2;
        private Button button1;
        private ErrorProvider errorProvider;
        private Label label8;
        private CheckBox _ckbEnable;
        private CheckBox _ckbRead;
        private CheckBox _ckbWrite;
        private IContainer components;

        /// <summary>
        /// Ranges are set after InitializeComponent so they replace any values applied from
        /// resources. Bit positions run 0..7, length up to 0x1000, the physical start address up to
        /// 0x2000, and the global start address over the full 32-bit range.
        /// </summary>
        public FormFMMU()
        {
            this.InitializeComponent();
            this._tbGlobStartAddr.Minimum = 0M;
            this._tbGlobStartAddr.Maximum = 0xFFFFFFFF;
            this._tbPhysStartAddr.Minimum = 0M;
            this._tbPhysStartAddr.Maximum = 0x2000;
            this._tbLength.Minimum = 0M;
            this._tbLength.Maximum = 0x1000;
            this._tbLogStartBit.Minimum = 0M;
            this._tbLogStartBit.Maximum = 7M;
            this._tbStartBit.Minimum = 0M;
            this._tbStartBit.Maximum = 7M;
            this._tbEndBit.Minimum = 0M;
            this._tbEndBit.Maximum = 7M;
        }

        /// <summary>
        /// OK is refused while any of the six numeric controls carries an ErrorProvider message.
        /// Each message is cleared and set again to the same text, which re-applies it to its
        /// control. Only an error-free form closes with DialogResult.OK.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Control[] controlArray = new Control[] { this._tbGlobStartAddr, this._tbLength, this._tbStartBit, this._tbEndBit, this._tbPhysStartAddr, this._tbLogStartBit };
            bool hasError = false;
            for (int i = 0; i < controlArray.Length; i++)
            {
                string error = this.errorProvider.GetError(controlArray[i]);
                if (error != "")
                {
                    hasError = true;
                    this.errorProvider.SetError(controlArray[i], null);
                    this.errorProvider.SetError(controlArray[i], error);
                }
            }
            if (!hasError)
            {
                base.Close();
                base.DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Converts the decimal control values to the struct fields. An overflowing cast throws,
        /// and the empty catch then returns the channel with only the fields assigned so far.
        /// </summary>
        public ETCStructMMUChannel GetFMMU()
        {
            ETCStructMMUChannel channel;
            channel = new ETCStructMMUChannel();
            try
            {
                channel.dwGlobStartAdr = (uint) this._tbGlobStartAddr.Value;
                channel.uiLength = (uint) this._tbLength.Value;
                channel.byStartBit = (byte) this._tbStartBit.Value;
                channel.byEndBit = (byte) this._tbEndBit.Value;
                channel.uiPhysStartAdr = (uint) this._tbPhysStartAddr.Value;
                channel.byLogicalStartBit = (byte) this._tbLogStartBit.Value;
                channel.byAccess = 0;
                channel.dwFlags = 0;
                // Read sets bit 1 and write sets bit 2, so both checked gives byAccess 3.
                if (this._ckbRead.Checked)
                {
                    channel.byAccess = (byte) (channel.byAccess | 1);
                }
                if (this._ckbWrite.Checked)
                {
                    channel.byAccess = (byte) (channel.byAccess | 2);
                }
                if (this._ckbEnable.Checked)
                {
                    channel.dwFlags = 1;
                }
            }
            catch
            {
            }
            return channel;
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FormFMMU));
            this._tbGlobStartAddr = new _3S.ElreVia.Ethercat.Controls.NumericalHexControl();
            this._tbLength = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._tbStartBit = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._tbEndBit = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._tbPhysStartAddr = new _3S.ElreVia.Ethercat.Controls.NumericalHexControl();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this._tbLogStartBit = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.button2 = new Button();
            this.button1 = new Button();
            this.errorProvider = new ErrorProvider(this.components);
            this._ckbEnable = new CheckBox();
            this._ckbRead = new CheckBox();
            this._ckbWrite = new CheckBox();
            ((ISupportInitialize) this._tbGlobStartAddr).BeginInit();
            ((ISupportInitialize) this._tbLength).BeginInit();
            ((ISupportInitialize) this._tbStartBit).BeginInit();
            ((ISupportInitialize) this._tbEndBit).BeginInit();
            ((ISupportInitialize) this._tbPhysStartAddr).BeginInit();
            ((ISupportInitialize) this._tbLogStartBit).BeginInit();
            ((ISupportInitialize) this.errorProvider).BeginInit();
            base.SuspendLayout();
            manager.ApplyResources(this._tbGlobStartAddr, "_tbGlobStartAddr");
            this._tbGlobStartAddr.Hexadecimal = true;
            this.errorProvider.SetIconAlignment(this._tbGlobStartAddr, (ErrorIconAlignment) manager.GetObject("_tbGlobStartAddr.IconAlignment"));
            this._tbGlobStartAddr.Name = "_tbGlobStartAddr";
            manager.ApplyResources(this._tbLength, "_tbLength");
            this.errorProvider.SetIconAlignment(this._tbLength, (ErrorIconAlignment) manager.GetObject("_tbLength.IconAlignment"));
            this._tbLength.Name = "_tbLength";
            manager.ApplyResources(this._tbStartBit, "_tbStartBit");
            this.errorProvider.SetIconAlignment(this._tbStartBit, (ErrorIconAlignment) manager.GetObject("_tbStartBit.IconAlignment"));
            this._tbStartBit.Name = "_tbStartBit";
            manager.ApplyResources(this._tbEndBit, "_tbEndBit");
            this.errorProvider.SetIconAlignment(this._tbEndBit, (ErrorIconAlignment) manager.GetObject("_tbEndBit.IconAlignment"));
            this._tbEndBit.Name = "_tbEndBit";
            manager.ApplyResources(this._tbPhysStartAddr, "_tbPhysStartAddr");
            this._tbPhysStartAddr.Hexadecimal = true;
            this.errorProvider.SetIconAlignment(this._tbPhysStartAddr, (ErrorIconAlignment) manager.GetObject("_tbPhysStartAddr.IconAlignment"));
            this._tbPhysStartAddr.Name = "_tbPhysStartAddr";
            manager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            manager.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            manager.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            manager.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            manager.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            manager.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            manager.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            manager.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            manager.ApplyResources(this._tbLogStartBit, "_tbLogStartBit");
            this.errorProvider.SetIconAlignment(this._tbLogStartBit, (ErrorIconAlignment) manager.GetObject("_tbLogStartBit.IconAlignment"));
            this._tbLogStartBit.Name = "_tbLogStartBit";
            manager.ApplyResources(this.button2, "button2");
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.Name = "button2";
            manager.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.errorProvider.ContainerControl = this;
            manager.ApplyResources(this.errorProvider, "errorProvider");
            manager.ApplyResources(this._ckbEnable, "_ckbEnable");
            this._ckbEnable.Name = "_ckbEnable";
            manager.ApplyResources(this._ckbRead, "_ckbRead");
            this._ckbRead.Name = "_ckbRead";
            manager.ApplyResources(this._ckbWrite, "_ckbWrite");
            this._ckbWrite.Name = "_ckbWrite";
            base.AcceptButton = this.button1;
            manager.ApplyResources(this, "$this");
            base.CancelButton = this.button2;
            this.Controls.Add(this._ckbWrite);
            this.Controls.Add(this._ckbRead);
            this.Controls.Add(this._ckbEnable);
            this.Controls.Add(this._tbGlobStartAddr);
            this.Controls.Add(this._tbLength);
            this.Controls.Add(this._tbStartBit);
            this.Controls.Add(this._tbEndBit);
            this.Controls.Add(this._tbPhysStartAddr);
            this.Controls.Add(this._tbLogStartBit);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label8);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFMMU";
            this.ShowInTaskbar = false;
            ((ISupportInitialize) this._tbGlobStartAddr).EndInit();
            ((ISupportInitialize) this._tbLength).EndInit();
            ((ISupportInitialize) this._tbStartBit).EndInit();
            ((ISupportInitialize) this._tbEndBit).EndInit();
            ((ISupportInitialize) this._tbPhysStartAddr).EndInit();
            ((ISupportInitialize) this._tbLogStartBit).EndInit();
            ((ISupportInitialize) this.errorProvider).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Assigning a value outside a control's Minimum..Maximum throws, and the catch skips every
        /// later assignment. For example, a length of 0x2000 exceeds 0x1000, which leaves the three
        /// bit fields at their previous values.
        /// </summary>
        public void SetFMMU(ETCStructMMUChannel mmu)
        {
            try
            {
                this._tbGlobStartAddr.Value = mmu.dwGlobStartAdr;
                this._tbPhysStartAddr.Value = mmu.uiPhysStartAdr;
                this._tbLength.Value = mmu.uiLength;
                this._tbStartBit.Value = mmu.byStartBit;
                this._tbEndBit.Value = mmu.byEndBit;
                this._tbLogStartBit.Value = mmu.byLogicalStartBit;
            }
            catch
            {
            }
            // The checkboxes are only ever checked here, never cleared, so the dialog relies on
            // starting unchecked. The enable box is checked only when dwFlags equals exactly 1.
            if ((mmu.byAccess & 1) != 0)
            {
                this._ckbRead.Checked = true;
            }
            if ((mmu.byAccess & 2) != 0)
            {
                this._ckbWrite.Checked = true;
            }
            if (mmu.dwFlags == 1)
            {
                this._ckbEnable.Checked = true;
            }
        }
    }
}
