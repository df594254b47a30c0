namespace PELTELOR.ElreVia.VisualElem.XYChart.Curve
{
    partial class CurveUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveUserControl));
            this._groupCvSettings = new System.Windows.Forms.GroupBox();
            this._panelValueVariable = new System.Windows.Forms.Panel();
            this._lbValue = new System.Windows.Forms.Label();
            this._btLaunchIAValueVar = new System.Windows.Forms.Button();
            this._groupDataY = new System.Windows.Forms.GroupBox();
            this._panelDataYVariable = new System.Windows.Forms.Panel();
            this._cmbYElement = new System.Windows.Forms.ComboBox();
            this._lbYElement = new System.Windows.Forms.Label();
            this._lbDataY = new System.Windows.Forms.Label();
            this._btLaunchIADataYVar = new System.Windows.Forms.Button();
            this._groupDataX = new System.Windows.Forms.GroupBox();
            this._panelDataXVariable = new System.Windows.Forms.Panel();
            this._cmbXElement = new System.Windows.Forms.ComboBox();
            this._lbXElement = new System.Windows.Forms.Label();
            this._lbDataX = new System.Windows.Forms.Label();
            this._btLaunchIADataXVar = new System.Windows.Forms.Button();
            this._groupChart = new System.Windows.Forms.GroupBox();
            this._panelColor = new System.Windows.Forms.Panel();
            this._cmbChart = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this._panelExtension = new System.Windows.Forms.Panel();
            this._panelExtRefCurve = new System.Windows.Forms.Panel();
            this._expandableRefCv = new PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox();
            this._cmbRefCurveToUse = new System.Windows.Forms.ComboBox();
            this._lbColorRefCurve = new System.Windows.Forms.Label();
            this._styleColorRefCurve = new PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl();
            this.label9 = new System.Windows.Forms.Label();
            this._panelExtVar = new System.Windows.Forms.Panel();
            this._expandableVar = new PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox();
            this._panelCurveVar = new System.Windows.Forms.Panel();
            this._btLaunchIACurveVar = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this._cmbAxisToUse = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._tt = new System.Windows.Forms.ToolTip(this.components);
            this._groupCvSettings.SuspendLayout();
            this._groupDataY.SuspendLayout();
            this._groupDataX.SuspendLayout();
            this._groupChart.SuspendLayout();
            this._panelExtension.SuspendLayout();
            this._panelExtRefCurve.SuspendLayout();
            this._expandableRefCv.SuspendLayout();
            this._panelExtVar.SuspendLayout();
            this._expandableVar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _groupCvSettings
            // 
            resources.ApplyResources(this._groupCvSettings, "_groupCvSettings");
            this._groupCvSettings.Controls.Add(this._panelValueVariable);
            this._groupCvSettings.Controls.Add(this._lbValue);
            this._groupCvSettings.Controls.Add(this._btLaunchIAValueVar);
            this._groupCvSettings.Controls.Add(this._groupDataY);
            this._groupCvSettings.Controls.Add(this._groupDataX);
            this._groupCvSettings.Controls.Add(this._groupChart);
            this._groupCvSettings.Controls.Add(this._panelExtension);
            this._groupCvSettings.Controls.Add(this._cmbAxisToUse);
            this._groupCvSettings.Controls.Add(this.label3);
            this._groupCvSettings.Name = "_groupCvSettings";
            this._groupCvSettings.TabStop = false;
            // 
            // _panelValueVariable
            // 
            this._panelValueVariable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this._panelValueVariable, "_panelValueVariable");
            this._panelValueVariable.Name = "_panelValueVariable";
            this._tt.SetToolTip(this._panelValueVariable, resources.GetString("_panelValueVariable.ToolTip"));
            // 
            // _lbValue
            // 
            resources.ApplyResources(this._lbValue, "_lbValue");
            this._lbValue.Name = "_lbValue";
            // 
            // _btLaunchIAValueVar
            // 
            resources.ApplyResources(this._btLaunchIAValueVar, "_btLaunchIAValueVar");
            this._btLaunchIAValueVar.Name = "_btLaunchIAValueVar";
            this._btLaunchIAValueVar.Tag = "DataXVar";
            this._tt.SetToolTip(this._btLaunchIAValueVar, resources.GetString("_btLaunchIAValueVar.ToolTip"));
            this._btLaunchIAValueVar.Click += new System.EventHandler(this.OnClickLaunchInpAss);
            // 
            // _groupDataY
            // 
            this._groupDataY.Controls.Add(this._panelDataYVariable);
            this._groupDataY.Controls.Add(this._cmbYElement);
            this._groupDataY.Controls.Add(this._lbYElement);
            this._groupDataY.Controls.Add(this._lbDataY);
            this._groupDataY.Controls.Add(this._btLaunchIADataYVar);
            resources.ApplyResources(this._groupDataY, "_groupDataY");
            this._groupDataY.Name = "_groupDataY";
            this._groupDataY.TabStop = false;
            // 
            // _panelDataYVariable
            // 
            this._panelDataYVariable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this._panelDataYVariable, "_panelDataYVariable");
            this._panelDataYVariable.Name = "_panelDataYVariable";
            this._tt.SetToolTip(this._panelDataYVariable, resources.GetString("_panelDataYVariable.ToolTip"));
            // 
            // _cmbYElement
            // 
            this._cmbYElement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbYElement.FormattingEnabled = true;
            resources.ApplyResources(this._cmbYElement, "_cmbYElement");
            this._cmbYElement.Name = "_cmbYElement";
            this._tt.SetToolTip(this._cmbYElement, resources.GetString("_cmbYElement.ToolTip"));
            this._cmbYElement.SelectedIndexChanged += new System.EventHandler(this.CmbYElementChanged);
            // 
            // _lbYElement
            // 
            resources.ApplyResources(this._lbYElement, "_lbYElement");
            this._lbYElement.Name = "_lbYElement";
            // 
            // _lbDataY
            // 
            resources.ApplyResources(this._lbDataY, "_lbDataY");
            this._lbDataY.Name = "_lbDataY";
            // 
            // _btLaunchIADataYVar
            // 
            resources.ApplyResources(this._btLaunchIADataYVar, "_btLaunchIADataYVar");
            this._btLaunchIADataYVar.Name = "_btLaunchIADataYVar";
            this._btLaunchIADataYVar.Tag = "DataXVar";
            this._tt.SetToolTip(this._btLaunchIADataYVar, resources.GetString("_btLaunchIADataYVar.ToolTip"));
            this._btLaunchIADataYVar.Click += new System.EventHandler(this.OnClickLaunchInpAss);
            // 
            // _groupDataX
            // 
            this._groupDataX.Controls.Add(this._panelDataXVariable);
            this._groupDataX.Controls.Add(this._cmbXElement);
            this._groupDataX.Controls.Add(this._lbXElement);
            this._groupDataX.Controls.Add(this._lbDataX);
            this._groupDataX.Controls.Add(this._btLaunchIADataXVar);
            resources.ApplyResources(this._groupDataX, "_groupDataX");
            this._groupDataX.Name = "_groupDataX";
            this._groupDataX.TabStop = false;
            // 
            // _panelDataXVariable
            // 
            this._panelDataXVariable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this._panelDataXVariable, "_panelDataXVariable");
            this._panelDataXVariable.Name = "_panelDataXVariable";
            this._tt.SetToolTip(this._panelDataXVariable, resources.GetString("_panelDataXVariable.ToolTip"));
            // 
            // _cmbXElement
            // 
            this._cmbXElement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbXElement.FormattingEnabled = true;
            resources.ApplyResources(this._cmbXElement, "_cmbXElement");
            this._cmbXElement.Name = "_cmbXElement";
            this._tt.SetToolTip(this._cmbXElement, resources.GetString("_cmbXElement.ToolTip"));
            this._cmbXElement.SelectedIndexChanged += new System.EventHandler(this.CmbXElementChanged);
            // 
            // _lbXElement
            // 
            resources.ApplyResources(this._lbXElement, "_lbXElement");
            this._lbXElement.Name = "_lbXElement";
            // 
            // _lbDataX
            // 
            resources.ApplyResources(this._lbDataX, "_lbDataX");
            this._lbDataX.Name = "_lbDataX";
            // 
            // _btLaunchIADataXVar
            // 
            resources.ApplyResources(this._btLaunchIADataXVar, "_btLaunchIADataXVar");
            this._btLaunchIADataXVar.Name = "_btLaunchIADataXVar";
            this._btLaunchIADataXVar.Tag = "DataXVar";
            this._tt.SetToolTip(this._btLaunchIADataXVar, resources.GetString("_btLaunchIADataXVar.ToolTip"));
            this._btLaunchIADataXVar.Click += new System.EventHandler(this.OnClickLaunchInpAss);
            // 
            // _groupChart
            // 
            this._groupChart.Controls.Add(this._panelColor);
            this._groupChart.Controls.Add(this._cmbChart);
            this._groupChart.Controls.Add(this.label16);
            resources.ApplyResources(this._groupChart, "_groupChart");
            this._groupChart.Name = "_groupChart";
            this._groupChart.TabStop = false;
            // 
            // _panelColor
            // 
            resources.ApplyResources(this._panelColor, "_panelColor");
            this._panelColor.Name = "_panelColor";
            // 
            // _cmbChart
            // 
            this._cmbChart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbChart.FormattingEnabled = true;
            this._cmbChart.Items.AddRange(new object[] {
            resources.GetString("_cmbChart.Items"),
            resources.GetString("_cmbChart.Items1")});
            resources.ApplyResources(this._cmbChart, "_cmbChart");
            this._cmbChart.Name = "_cmbChart";
            this._tt.SetToolTip(this._cmbChart, resources.GetString("_cmbChart.ToolTip"));
            this._cmbChart.SelectedIndexChanged += new System.EventHandler(this.CmbChartChanged);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // _panelExtension
            // 
            resources.ApplyResources(this._panelExtension, "_panelExtension");
            this._panelExtension.Controls.Add(this._panelExtRefCurve);
            this._panelExtension.Controls.Add(this._panelExtVar);
            this._panelExtension.Name = "_panelExtension";
            // 
            // _panelExtRefCurve
            // 
            resources.ApplyResources(this._panelExtRefCurve, "_panelExtRefCurve");
            this._panelExtRefCurve.Controls.Add(this._expandableRefCv);
            this._panelExtRefCurve.Name = "_panelExtRefCurve";
            // 
            // _expandableRefCv
            // 
            this._expandableRefCv.BackColor = System.Drawing.Color.Transparent;
            this._expandableRefCv.Collapsed = true;
            this._expandableRefCv.Collapsible = true;
            this._expandableRefCv.Controls.Add(this._cmbRefCurveToUse);
            this._expandableRefCv.Controls.Add(this._lbColorRefCurve);
            this._expandableRefCv.Controls.Add(this._styleColorRefCurve);
            this._expandableRefCv.Controls.Add(this.label9);
            this._expandableRefCv.ExpandedHeight = 89;
            resources.ApplyResources(this._expandableRefCv, "_expandableRefCv");
            this._expandableRefCv.HeaderTooltip = null;
            this._expandableRefCv.Name = "_expandableRefCv";
            // 
            // _cmbRefCurveToUse
            // 
            this._cmbRefCurveToUse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbRefCurveToUse.FormattingEnabled = true;
            resources.ApplyResources(this._cmbRefCurveToUse, "_cmbRefCurveToUse");
            this._cmbRefCurveToUse.Name = "_cmbRefCurveToUse";
            this._tt.SetToolTip(this._cmbRefCurveToUse, resources.GetString("_cmbRefCurveToUse.ToolTip"));
            this._cmbRefCurveToUse.SelectedIndexChanged += new System.EventHandler(this.CmbRefCurveChanged);
            // 
            // _lbColorRefCurve
            // 
            resources.ApplyResources(this._lbColorRefCurve, "_lbColorRefCurve");
            this._lbColorRefCurve.Name = "_lbColorRefCurve";
            // 
            // _styleColorRefCurve
            // 
            resources.ApplyResources(this._styleColorRefCurve, "_styleColorRefCurve");
            this._styleColorRefCurve.Name = "_styleColorRefCurve";
            this._styleColorRefCurve.ToolTip = "Color used to fill up the area between two curves";
            this._tt.SetToolTip(this._styleColorRefCurve, resources.GetString("_styleColorRefCurve.ToolTip"));
            this._styleColorRefCurve.SelectedColorChanged += new System.EventHandler(this.CmbStyleColorChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // _panelExtVar
            // 
            resources.ApplyResources(this._panelExtVar, "_panelExtVar");
            this._panelExtVar.Controls.Add(this._expandableVar);
            this._panelExtVar.Name = "_panelExtVar";
            // 
            // _expandableVar
            // 
            this._expandableVar.BackColor = System.Drawing.Color.Transparent;
            this._expandableVar.Collapsed = true;
            this._expandableVar.Collapsible = true;
            this._expandableVar.Controls.Add(this._panelCurveVar);
            this._expandableVar.Controls.Add(this._btLaunchIACurveVar);
            this._expandableVar.Controls.Add(this.label19);
            this._expandableVar.ExpandedHeight = 52;
            resources.ApplyResources(this._expandableVar, "_expandableVar");
            this._expandableVar.HeaderTooltip = null;
            this._expandableVar.Name = "_expandableVar";
            // 
            // _panelCurveVar
            // 
            this._panelCurveVar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this._panelCurveVar, "_panelCurveVar");
            this._panelCurveVar.Name = "_panelCurveVar";
            this._tt.SetToolTip(this._panelCurveVar, resources.GetString("_panelCurveVar.ToolTip"));
            // 
            // _btLaunchIACurveVar
            // 
            resources.ApplyResources(this._btLaunchIACurveVar, "_btLaunchIACurveVar");
            this._btLaunchIACurveVar.Name = "_btLaunchIACurveVar";
            this._btLaunchIACurveVar.Tag = "UpdateVar";
            this._tt.SetToolTip(this._btLaunchIACurveVar, resources.GetString("_btLaunchIACurveVar.ToolTip"));
            this._btLaunchIACurveVar.Click += new System.EventHandler(this.OnClickLaunchInpAss);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // _cmbAxisToUse
            // 
            this._cmbAxisToUse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbAxisToUse.FormattingEnabled = true;
            resources.ApplyResources(this._cmbAxisToUse, "_cmbAxisToUse");
            this._cmbAxisToUse.Name = "_cmbAxisToUse";
            this._tt.SetToolTip(this._cmbAxisToUse, resources.GetString("_cmbAxisToUse.ToolTip"));
            this._cmbAxisToUse.SelectedIndexChanged += new System.EventHandler(this.CmbAxisToUseChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // CurveUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._groupCvSettings);
            resources.ApplyResources(this, "$this");
            this.Name = "CurveUserControl";
            this._groupCvSettings.ResumeLayout(false);
            this._groupCvSettings.PerformLayout();
            this._groupDataY.ResumeLayout(false);
            this._groupDataY.PerformLayout();
            this._groupDataX.ResumeLayout(false);
            this._groupDataX.PerformLayout();
            this._groupChart.ResumeLayout(false);
            this._groupChart.PerformLayout();
            this._panelExtension.ResumeLayout(false);
            this._panelExtension.PerformLayout();
            this._panelExtRefCurve.ResumeLayout(false);
            this._expandableRefCv.ResumeLayout(false);
            this._panelExtVar.ResumeLayout(false);
            this._expandableVar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox _groupCvSettings;
        private System.Windows.Forms.Label _lbDataX;
        private System.Windows.Forms.Button _btLaunchIADataXVar;
        private System.Windows.Forms.Panel _panelExtension;
        private System.Windows.Forms.Panel _panelExtRefCurve;
        private PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox _expandableRefCv;
        private System.Windows.Forms.Label _lbColorRefCurve;
        private PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl _styleColorRefCurve;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel _panelExtVar;
        private PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox _expandableVar;
        private System.Windows.Forms.Panel _panelCurveVar;
        private System.Windows.Forms.Button _btLaunchIACurveVar;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox _cmbAxisToUse;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.GroupBox _groupChart;
        private System.Windows.Forms.ComboBox _cmbChart;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel _panelColor;
        private System.Windows.Forms.Panel _panelDataXVariable;
        private System.Windows.Forms.ComboBox _cmbXElement;
        private System.Windows.Forms.Label _lbXElement;
        private System.Windows.Forms.GroupBox _groupDataY;
        private System.Windows.Forms.Panel _panelDataYVariable;
        private System.Windows.Forms.ComboBox _cmbYElement;
        private System.Windows.Forms.Label _lbYElement;
        private System.Windows.Forms.Label _lbDataY;
        private System.Windows.Forms.Button _btLaunchIADataYVar;
        private System.Windows.Forms.GroupBox _groupDataX;
        private System.Windows.Forms.Panel _panelValueVariable;
        private System.Windows.Forms.Label _lbValue;
        private System.Windows.Forms.Button _btLaunchIAValueVar;
        private System.Windows.Forms.ComboBox _cmbRefCurveToUse;
        private System.Windows.Forms.ToolTip _tt;
    }
}
