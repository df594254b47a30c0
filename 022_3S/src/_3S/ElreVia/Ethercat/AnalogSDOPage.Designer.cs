namespace _3S.ElreVia.Ethercat
{
    partial class AnalogSDOPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalogSDOPage));
            this.rdbtnCh0 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh1 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh2 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh3 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh4 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh5 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh6 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh7 = new System.Windows.Forms.RadioButton();
            this.lblType = new System.Windows.Forms.Label();
            this.lblDtFormat = new System.Windows.Forms.Label();
            this.lblAvgSmpl = new System.Windows.Forms.Label();
            this.lblDigFltr = new System.Windows.Forms.Label();
            this.lblOCV = new System.Windows.Forms.Label();
            this.GrpChannel = new System.Windows.Forms.GroupBox();
            this.txtSdooffset = new System.Windows.Forms.TextBox();
            this.txtmax_SDO = new System.Windows.Forms.TextBox();
            this.cmbOCV = new System.Windows.Forms.ComboBox();
            this.cmbDigFilter = new System.Windows.Forms.ComboBox();
            this.cmbAvgSmp = new System.Windows.Forms.ComboBox();
            this.cmbDataFormat = new System.Windows.Forms.ComboBox();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.grpAlrmConfig = new System.Windows.Forms.GroupBox();
            this.txtLowLow = new System.Windows.Forms.TextBox();
            this.txtLow = new System.Windows.Forms.TextBox();
            this.txtHiHi = new System.Windows.Forms.TextBox();
            this.txtHi = new System.Windows.Forms.TextBox();
            this.lblLoLOStPt = new System.Windows.Forms.Label();
            this.lblLowSetPt = new System.Windows.Forms.Label();
            this.lblHISetPt = new System.Windows.Forms.Label();
            this.lblHiHi = new System.Windows.Forms.Label();
            this.chkDisAlrms = new System.Windows.Forms.CheckBox();
            this.grpScaling = new System.Windows.Forms.GroupBox();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtStartAddr = new System.Windows.Forms.TextBox();
            this.cmbNSuppFilter = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.GrpChannel.SuspendLayout();
            this.grpAlrmConfig.SuspendLayout();
            this.grpScaling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // rdbtnCh0
            // 
            resources.ApplyResources(this.rdbtnCh0, "rdbtnCh0");
            this.rdbtnCh0.Name = "rdbtnCh0";
            this.rdbtnCh0.TabStop = true;
            this.rdbtnCh0.UseVisualStyleBackColor = true;
            this.rdbtnCh0.CheckedChanged += new System.EventHandler(this.rdbtnCh0_CheckedChanged);
            // 
            // rdbtnCh1
            // 
            resources.ApplyResources(this.rdbtnCh1, "rdbtnCh1");
            this.rdbtnCh1.Name = "rdbtnCh1";
            this.rdbtnCh1.TabStop = true;
            this.rdbtnCh1.UseVisualStyleBackColor = true;
            this.rdbtnCh1.CheckedChanged += new System.EventHandler(this.rdbtnCh1_CheckedChanged);
            // 
            // rdbtnCh2
            // 
            resources.ApplyResources(this.rdbtnCh2, "rdbtnCh2");
            this.rdbtnCh2.Name = "rdbtnCh2";
            this.rdbtnCh2.TabStop = true;
            this.rdbtnCh2.UseVisualStyleBackColor = true;
            this.rdbtnCh2.CheckedChanged += new System.EventHandler(this.rdbtnCh2_CheckedChanged);
            // 
            // rdbtnCh3
            // 
            resources.ApplyResources(this.rdbtnCh3, "rdbtnCh3");
            this.rdbtnCh3.Name = "rdbtnCh3";
            this.rdbtnCh3.TabStop = true;
            this.rdbtnCh3.UseVisualStyleBackColor = true;
            this.rdbtnCh3.CheckedChanged += new System.EventHandler(this.rdbtnCh3_CheckedChanged);
            // 
            // rdbtnCh4
            // 
            resources.ApplyResources(this.rdbtnCh4, "rdbtnCh4");
            this.rdbtnCh4.Name = "rdbtnCh4";
            this.rdbtnCh4.TabStop = true;
            this.rdbtnCh4.UseVisualStyleBackColor = true;
            this.rdbtnCh4.CheckedChanged += new System.EventHandler(this.rdbtnCh4_CheckedChanged);
            // 
            // rdbtnCh5
            // 
            resources.ApplyResources(this.rdbtnCh5, "rdbtnCh5");
            this.rdbtnCh5.Name = "rdbtnCh5";
            this.rdbtnCh5.TabStop = true;
            this.rdbtnCh5.UseVisualStyleBackColor = true;
            this.rdbtnCh5.CheckedChanged += new System.EventHandler(this.rdbtnCh5_CheckedChanged);
            // 
            // rdbtnCh6
            // 
            resources.ApplyResources(this.rdbtnCh6, "rdbtnCh6");
            this.rdbtnCh6.Name = "rdbtnCh6";
            this.rdbtnCh6.TabStop = true;
            this.rdbtnCh6.UseVisualStyleBackColor = true;
            this.rdbtnCh6.CheckedChanged += new System.EventHandler(this.rdbtnCh6_CheckedChanged);
            // 
            // rdbtnCh7
            // 
            resources.ApplyResources(this.rdbtnCh7, "rdbtnCh7");
            this.rdbtnCh7.Name = "rdbtnCh7";
            this.rdbtnCh7.TabStop = true;
            this.rdbtnCh7.UseVisualStyleBackColor = true;
            this.rdbtnCh7.CheckedChanged += new System.EventHandler(this.rdbtnCh7_CheckedChanged);
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // lblDtFormat
            // 
            resources.ApplyResources(this.lblDtFormat, "lblDtFormat");
            this.lblDtFormat.Name = "lblDtFormat";
            // 
            // lblAvgSmpl
            // 
            resources.ApplyResources(this.lblAvgSmpl, "lblAvgSmpl");
            this.lblAvgSmpl.Name = "lblAvgSmpl";
            // 
            // lblDigFltr
            // 
            resources.ApplyResources(this.lblDigFltr, "lblDigFltr");
            this.lblDigFltr.Name = "lblDigFltr";
            // 
            // lblOCV
            // 
            resources.ApplyResources(this.lblOCV, "lblOCV");
            this.lblOCV.Name = "lblOCV";
            // 
            // GrpChannel
            // 
            this.GrpChannel.Controls.Add(this.txtSdooffset);
            this.GrpChannel.Controls.Add(this.txtmax_SDO);
            this.GrpChannel.Controls.Add(this.cmbOCV);
            this.GrpChannel.Controls.Add(this.cmbDigFilter);
            this.GrpChannel.Controls.Add(this.cmbAvgSmp);
            this.GrpChannel.Controls.Add(this.cmbDataFormat);
            this.GrpChannel.Controls.Add(this.cmbType);
            this.GrpChannel.Controls.Add(this.grpAlrmConfig);
            this.GrpChannel.Controls.Add(this.grpScaling);
            this.GrpChannel.Controls.Add(this.lblOCV);
            this.GrpChannel.Controls.Add(this.lblDigFltr);
            this.GrpChannel.Controls.Add(this.lblAvgSmpl);
            this.GrpChannel.Controls.Add(this.lblDtFormat);
            this.GrpChannel.Controls.Add(this.lblType);
            this.GrpChannel.Controls.Add(this.rdbtnCh7);
            this.GrpChannel.Controls.Add(this.rdbtnCh6);
            this.GrpChannel.Controls.Add(this.rdbtnCh5);
            this.GrpChannel.Controls.Add(this.rdbtnCh4);
            this.GrpChannel.Controls.Add(this.rdbtnCh3);
            this.GrpChannel.Controls.Add(this.rdbtnCh2);
            this.GrpChannel.Controls.Add(this.rdbtnCh1);
            this.GrpChannel.Controls.Add(this.rdbtnCh0);
            resources.ApplyResources(this.GrpChannel, "GrpChannel");
            this.GrpChannel.Name = "GrpChannel";
            this.GrpChannel.TabStop = false;
            // 
            // txtSdooffset
            // 
            resources.ApplyResources(this.txtSdooffset, "txtSdooffset");
            this.txtSdooffset.Name = "txtSdooffset";
            // 
            // txtmax_SDO
            // 
            resources.ApplyResources(this.txtmax_SDO, "txtmax_SDO");
            this.txtmax_SDO.Name = "txtmax_SDO";
            // 
            // cmbOCV
            // 
            this.cmbOCV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOCV.FormattingEnabled = true;
            resources.ApplyResources(this.cmbOCV, "cmbOCV");
            this.cmbOCV.Name = "cmbOCV";
            this.cmbOCV.SelectedIndexChanged += new System.EventHandler(this.cmbOCV_SelectedIndexChanged);
            // 
            // cmbDigFilter
            // 
            this.cmbDigFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDigFilter.FormattingEnabled = true;
            resources.ApplyResources(this.cmbDigFilter, "cmbDigFilter");
            this.cmbDigFilter.Name = "cmbDigFilter";
            this.cmbDigFilter.SelectedIndexChanged += new System.EventHandler(this.cmbDigFilter_SelectedIndexChanged);
            // 
            // cmbAvgSmp
            // 
            this.cmbAvgSmp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAvgSmp.FormattingEnabled = true;
            resources.ApplyResources(this.cmbAvgSmp, "cmbAvgSmp");
            this.cmbAvgSmp.Name = "cmbAvgSmp";
            this.cmbAvgSmp.SelectedIndexChanged += new System.EventHandler(this.cmbAvgSmp_SelectedIndexChanged);
            // 
            // cmbDataFormat
            // 
            this.cmbDataFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataFormat.FormattingEnabled = true;
            resources.ApplyResources(this.cmbDataFormat, "cmbDataFormat");
            this.cmbDataFormat.Name = "cmbDataFormat";
            this.cmbDataFormat.SelectedIndexChanged += new System.EventHandler(this.cmbDataFormat_SelectedIndexChanged);
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbType, "cmbType");
            this.cmbType.Name = "cmbType";
            this.cmbType.SelectedIndexChanged += new System.EventHandler(this.cmbType_SelectedIndexChanged);
            // 
            // grpAlrmConfig
            // 
            this.grpAlrmConfig.Controls.Add(this.txtLowLow);
            this.grpAlrmConfig.Controls.Add(this.txtLow);
            this.grpAlrmConfig.Controls.Add(this.txtHiHi);
            this.grpAlrmConfig.Controls.Add(this.txtHi);
            this.grpAlrmConfig.Controls.Add(this.lblLoLOStPt);
            this.grpAlrmConfig.Controls.Add(this.lblLowSetPt);
            this.grpAlrmConfig.Controls.Add(this.lblHISetPt);
            this.grpAlrmConfig.Controls.Add(this.lblHiHi);
            this.grpAlrmConfig.Controls.Add(this.chkDisAlrms);
            resources.ApplyResources(this.grpAlrmConfig, "grpAlrmConfig");
            this.grpAlrmConfig.Name = "grpAlrmConfig";
            this.grpAlrmConfig.TabStop = false;
            // 
            // txtLowLow
            // 
            resources.ApplyResources(this.txtLowLow, "txtLowLow");
            this.txtLowLow.Name = "txtLowLow";
            this.txtLowLow.Validating += new System.ComponentModel.CancelEventHandler(this.txtLowLow_Validating);
            // 
            // txtLow
            // 
            resources.ApplyResources(this.txtLow, "txtLow");
            this.txtLow.Name = "txtLow";
            this.txtLow.Validating += new System.ComponentModel.CancelEventHandler(this.txtLow_Validating);
            // 
            // txtHiHi
            // 
            resources.ApplyResources(this.txtHiHi, "txtHiHi");
            this.txtHiHi.Name = "txtHiHi";
            this.txtHiHi.Validating += new System.ComponentModel.CancelEventHandler(this.txtHiHi_Validating);
            // 
            // txtHi
            // 
            resources.ApplyResources(this.txtHi, "txtHi");
            this.txtHi.Name = "txtHi";
            this.txtHi.Validating += new System.ComponentModel.CancelEventHandler(this.txtHi_Validating);
            // 
            // lblLoLOStPt
            // 
            resources.ApplyResources(this.lblLoLOStPt, "lblLoLOStPt");
            this.lblLoLOStPt.Name = "lblLoLOStPt";
            // 
            // lblLowSetPt
            // 
            resources.ApplyResources(this.lblLowSetPt, "lblLowSetPt");
            this.lblLowSetPt.Name = "lblLowSetPt";
            // 
            // lblHISetPt
            // 
            resources.ApplyResources(this.lblHISetPt, "lblHISetPt");
            this.lblHISetPt.Name = "lblHISetPt";
            // 
            // lblHiHi
            // 
            resources.ApplyResources(this.lblHiHi, "lblHiHi");
            this.lblHiHi.Name = "lblHiHi";
            // 
            // chkDisAlrms
            // 
            resources.ApplyResources(this.chkDisAlrms, "chkDisAlrms");
            this.chkDisAlrms.Name = "chkDisAlrms";
            this.chkDisAlrms.UseVisualStyleBackColor = true;
            this.chkDisAlrms.CheckedChanged += new System.EventHandler(this.chkDisAlrms_CheckedChanged);
            // 
            // grpScaling
            // 
            this.grpScaling.Controls.Add(this.txtMaxVal);
            this.grpScaling.Controls.Add(this.txtMinVal);
            this.grpScaling.Controls.Add(this.label2);
            this.grpScaling.Controls.Add(this.lblMin);
            resources.ApplyResources(this.grpScaling, "grpScaling");
            this.grpScaling.Name = "grpScaling";
            this.grpScaling.TabStop = false;
            // 
            // txtMaxVal
            // 
            resources.ApplyResources(this.txtMaxVal, "txtMaxVal");
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxVal_Validating);
            // 
            // txtMinVal
            // 
            resources.ApplyResources(this.txtMinVal, "txtMinVal");
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Validating += new System.ComponentModel.CancelEventHandler(this.txtMinVal_Validating);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblMin
            // 
            resources.ApplyResources(this.lblMin, "lblMin");
            this.lblMin.Name = "lblMin";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtStartAddr
            // 
            resources.ApplyResources(this.txtStartAddr, "txtStartAddr");
            this.txtStartAddr.Name = "txtStartAddr";
            this.txtStartAddr.Validating += new System.ComponentModel.CancelEventHandler(this.txtStartAddr_Validating);
            // 
            // cmbNSuppFilter
            // 
            this.cmbNSuppFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNSuppFilter.FormattingEnabled = true;
            resources.ApplyResources(this.cmbNSuppFilter, "cmbNSuppFilter");
            this.cmbNSuppFilter.Name = "cmbNSuppFilter";
            this.cmbNSuppFilter.SelectedIndexChanged += new System.EventHandler(this.cmbNSuppFilter_SelectedIndexChanged);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // AnalogSDOPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.cmbNSuppFilter);
            this.Controls.Add(this.txtStartAddr);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.GrpChannel);
            this.Name = "AnalogSDOPage";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AnalogSDOPage_Paint);
            this.GrpChannel.ResumeLayout(false);
            this.GrpChannel.PerformLayout();
            this.grpAlrmConfig.ResumeLayout(false);
            this.grpAlrmConfig.PerformLayout();
            this.grpScaling.ResumeLayout(false);
            this.grpScaling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rdbtnCh0;
        private System.Windows.Forms.RadioButton rdbtnCh1;
        private System.Windows.Forms.RadioButton rdbtnCh2;
        private System.Windows.Forms.RadioButton rdbtnCh3;
        private System.Windows.Forms.RadioButton rdbtnCh4;
        private System.Windows.Forms.RadioButton rdbtnCh5;
        private System.Windows.Forms.RadioButton rdbtnCh6;
        private System.Windows.Forms.RadioButton rdbtnCh7;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblDtFormat;
        private System.Windows.Forms.Label lblAvgSmpl;
        private System.Windows.Forms.Label lblDigFltr;
        private System.Windows.Forms.Label lblOCV;
        private System.Windows.Forms.GroupBox GrpChannel;
        private System.Windows.Forms.GroupBox grpAlrmConfig;
        private System.Windows.Forms.GroupBox grpScaling;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.Label lblLoLOStPt;
        private System.Windows.Forms.Label lblLowSetPt;
        private System.Windows.Forms.Label lblHISetPt;
        private System.Windows.Forms.Label lblHiHi;
        private System.Windows.Forms.CheckBox chkDisAlrms;
        private System.Windows.Forms.ComboBox cmbOCV;
        private System.Windows.Forms.ComboBox cmbDigFilter;
        private System.Windows.Forms.ComboBox cmbAvgSmp;
        private System.Windows.Forms.ComboBox cmbDataFormat;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtStartAddr;
        private System.Windows.Forms.ComboBox cmbNSuppFilter;
        private DeviceObject.IDataElement _dataElement;
        private const int NoofTypes = 30;
        private System.Windows.Forms.TextBox txtMaxVal;
        private System.Windows.Forms.TextBox txtMinVal;
        private System.Windows.Forms.TextBox txtLowLow;
        private System.Windows.Forms.TextBox txtLow;
        private System.Windows.Forms.TextBox txtHiHi;
        private System.Windows.Forms.TextBox txtHi;
        private System.Windows.Forms.Button btnSave;
        private int SDO_Offset;
        int MAX_SDO;
        private System.Windows.Forms.TextBox txtmax_SDO;
        private System.Windows.Forms.TextBox txtSdooffset;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
