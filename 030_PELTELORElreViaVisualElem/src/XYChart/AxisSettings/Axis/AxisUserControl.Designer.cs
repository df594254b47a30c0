namespace PELTELOR.ElreVia.VisualElem.XYChart.AxisSettings.Axis
{
    partial class AxisUserControl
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AxisUserControl));
            this._groupBoxDispMode = new System.Windows.Forms.GroupBox();
            this._cmbPosition = new System.Windows.Forms.ComboBox();
            this.lbPosition = new System.Windows.Forms.Label();
            this._tbMax = new System.Windows.Forms.TextBox();
            this._tbMin = new System.Windows.Forms.TextBox();
            this._lbMin = new System.Windows.Forms.Label();
            this._cbxAutoscale = new System.Windows.Forms.CheckBox();
            this._groupBoxBg = new System.Windows.Forms.GroupBox();
            this._panelColor = new System.Windows.Forms.Panel();
            this._cmbBackground = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._panelExtension = new System.Windows.Forms.Panel();
            this._panelLvLine = new System.Windows.Forms.Panel();
            this._expandableLLvParam = new PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox();
            this._groupZL = new System.Windows.Forms.GroupBox();
            this._tbLLvValue = new System.Windows.Forms.TextBox();
            this._lbLLvValue = new System.Windows.Forms.Label();
            this._cbxLLvColor = new System.Windows.Forms.CheckBox();
            this._cmbLLvPosition = new System.Windows.Forms.ComboBox();
            this._lbLLvPosition = new System.Windows.Forms.Label();
            this._lbLLvWidth = new System.Windows.Forms.Label();
            this._cmbLLvWidth = new PELTELOR.ElreVia.Controls.Controls.IconComboBox();
            this._lbLLvLineStyle = new System.Windows.Forms.Label();
            this._btnLLvLabelId = new System.Windows.Forms.Button();
            this._cmbZLLineStyle = new PELTELOR.ElreVia.Controls.Controls.IconComboBox();
            this._styleFontLLv = new PELTELOR.ElreVia.VisualElem.Trace.Common.StyleFontSelectionControl();
            this._lbLLvFont = new System.Windows.Forms.Label();
            this._textBoxLLvLabelID = new System.Windows.Forms.TextBox();
            this._cmbLLvRotation = new System.Windows.Forms.ComboBox();
            this._lbLLvLabelId = new System.Windows.Forms.Label();
            this._lbLLvRotation = new System.Windows.Forms.Label();
            this._lbLLvColor = new System.Windows.Forms.Label();
            this._styleColorLLv = new PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl();
            this._lbSelect = new System.Windows.Forms.Label();
            this._numUpDown = new System.Windows.Forms.NumericUpDown();
            this._panelExtLabel = new System.Windows.Forms.Panel();
            this._expandableLabelParam = new PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox();
            this._cbxLabelColor = new System.Windows.Forms.CheckBox();
            this._btbLabelId = new System.Windows.Forms.Button();
            this._textBoxLabelID = new System.Windows.Forms.TextBox();
            this._lbLabelId = new System.Windows.Forms.Label();
            this._styleFontLabel = new PELTELOR.ElreVia.VisualElem.Trace.Common.StyleFontSelectionControl();
            this._lbFont = new System.Windows.Forms.Label();
            this._cmbLabelRotation = new System.Windows.Forms.ComboBox();
            this._lbRotation = new System.Windows.Forms.Label();
            this._lbColor = new System.Windows.Forms.Label();
            this._styleColorLabel = new PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl();
            this._panelExtDisplay = new System.Windows.Forms.Panel();
            this.expandableGroupBox1 = new PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox();
            this._cbxNoAxesOverlapOnOrigin = new System.Windows.Forms.CheckBox();
            this._cbxOverW = new System.Windows.Forms.CheckBox();
            this._cbxDispMiddle = new System.Windows.Forms.CheckBox();
            this._cbxNoExtraSpace = new System.Windows.Forms.CheckBox();
            this._cbxDispMax = new System.Windows.Forms.CheckBox();
            this._cbxDispMin = new System.Windows.Forms.CheckBox();
            this._cbxDispRuler = new System.Windows.Forms.CheckBox();
            this._cbxDispNum = new System.Windows.Forms.CheckBox();
            this._panelExtVar = new System.Windows.Forms.Panel();
            this._expandableVar = new PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox();
            this._panelAxisVar = new System.Windows.Forms.Panel();
            this._btLaunchIAAxisVar = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this._groupAxSettings = new System.Windows.Forms.GroupBox();
            this._styleColorAxis = new PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._tt = new System.Windows.Forms.ToolTip(this.components);
            this._groupBoxDispMode.SuspendLayout();
            this._groupBoxBg.SuspendLayout();
            this._panelExtension.SuspendLayout();
            this._panelLvLine.SuspendLayout();
            this._expandableLLvParam.SuspendLayout();
            this._groupZL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numUpDown)).BeginInit();
            this._panelExtLabel.SuspendLayout();
            this._expandableLabelParam.SuspendLayout();
            this._panelExtDisplay.SuspendLayout();
            this.expandableGroupBox1.SuspendLayout();
            this._panelExtVar.SuspendLayout();
            this._expandableVar.SuspendLayout();
            this._groupAxSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _groupBoxDispMode
            // 
            this._groupBoxDispMode.Controls.Add(this._cmbPosition);
            this._groupBoxDispMode.Controls.Add(this.lbPosition);
            this._groupBoxDispMode.Controls.Add(this._tbMax);
            this._groupBoxDispMode.Controls.Add(this._tbMin);
            this._groupBoxDispMode.Controls.Add(this._lbMin);
            this._groupBoxDispMode.Controls.Add(this._cbxAutoscale);
            resources.ApplyResources(this._groupBoxDispMode, "_groupBoxDispMode");
            this._groupBoxDispMode.Name = "_groupBoxDispMode";
            this._groupBoxDispMode.TabStop = false;
            // 
            // _cmbPosition
            // 
            this._cmbPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbPosition.FormattingEnabled = true;
            this._cmbPosition.Items.AddRange(new object[] {
            resources.GetString("_cmbPosition.Items"),
            resources.GetString("_cmbPosition.Items1"),
            resources.GetString("_cmbPosition.Items2")});
            resources.ApplyResources(this._cmbPosition, "_cmbPosition");
            this._cmbPosition.Name = "_cmbPosition";
            this._tt.SetToolTip(this._cmbPosition, resources.GetString("_cmbPosition.ToolTip"));
            this._cmbPosition.SelectedIndexChanged += new System.EventHandler(this.CmbAxisPositionChanged);
            // 
            // lbPosition
            // 
            resources.ApplyResources(this.lbPosition, "lbPosition");
            this.lbPosition.Name = "lbPosition";
            // 
            // _tbMax
            // 
            resources.ApplyResources(this._tbMax, "_tbMax");
            this._tbMax.Name = "_tbMax";
            this._tt.SetToolTip(this._tbMax, resources.GetString("_tbMax.ToolTip"));
            this._tbMax.TextChanged += new System.EventHandler(this.TbTextChanged);
            // 
            // _tbMin
            // 
            resources.ApplyResources(this._tbMin, "_tbMin");
            this._tbMin.Name = "_tbMin";
            this._tt.SetToolTip(this._tbMin, resources.GetString("_tbMin.ToolTip"));
            this._tbMin.TextChanged += new System.EventHandler(this.TbTextChanged);
            // 
            // _lbMin
            // 
            resources.ApplyResources(this._lbMin, "_lbMin");
            this._lbMin.Name = "_lbMin";
            // 
            // _cbxAutoscale
            // 
            resources.ApplyResources(this._cbxAutoscale, "_cbxAutoscale");
            this._cbxAutoscale.Name = "_cbxAutoscale";
            this._tt.SetToolTip(this._cbxAutoscale, resources.GetString("_cbxAutoscale.ToolTip"));
            this._cbxAutoscale.UseVisualStyleBackColor = true;
            this._cbxAutoscale.CheckedChanged += new System.EventHandler(this.CbxAutoscaleCheckedChanged);
            // 
            // _groupBoxBg
            // 
            this._groupBoxBg.Controls.Add(this._panelColor);
            this._groupBoxBg.Controls.Add(this._cmbBackground);
            this._groupBoxBg.Controls.Add(this.label16);
            resources.ApplyResources(this._groupBoxBg, "_groupBoxBg");
            this._groupBoxBg.Name = "_groupBoxBg";
            this._groupBoxBg.TabStop = false;
            // 
            // _panelColor
            // 
            resources.ApplyResources(this._panelColor, "_panelColor");
            this._panelColor.Name = "_panelColor";
            // 
            // _cmbBackground
            // 
            this._cmbBackground.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbBackground.FormattingEnabled = true;
            this._cmbBackground.Items.AddRange(new object[] {
            resources.GetString("_cmbBackground.Items"),
            resources.GetString("_cmbBackground.Items1"),
            resources.GetString("_cmbBackground.Items2"),
            resources.GetString("_cmbBackground.Items3")});
            resources.ApplyResources(this._cmbBackground, "_cmbBackground");
            this._cmbBackground.Name = "_cmbBackground";
            this._tt.SetToolTip(this._cmbBackground, resources.GetString("_cmbBackground.ToolTip"));
            this._cmbBackground.SelectedIndexChanged += new System.EventHandler(this.CmbBackgroundChanged);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _panelExtension
            // 
            resources.ApplyResources(this._panelExtension, "_panelExtension");
            this._panelExtension.Controls.Add(this._panelLvLine);
            this._panelExtension.Controls.Add(this._panelExtLabel);
            this._panelExtension.Controls.Add(this._panelExtDisplay);
            this._panelExtension.Controls.Add(this._panelExtVar);
            this._panelExtension.Name = "_panelExtension";
            // 
            // _panelLvLine
            // 
            resources.ApplyResources(this._panelLvLine, "_panelLvLine");
            this._panelLvLine.Controls.Add(this._expandableLLvParam);
            this._panelLvLine.Name = "_panelLvLine";
            // 
            // _expandableLLvParam
            // 
            this._expandableLLvParam.BackColor = System.Drawing.Color.Transparent;
            this._expandableLLvParam.Collapsed = true;
            this._expandableLLvParam.Collapsible = true;
            this._expandableLLvParam.Controls.Add(this._groupZL);
            this._expandableLLvParam.Controls.Add(this._lbSelect);
            this._expandableLLvParam.Controls.Add(this._numUpDown);
            this._expandableLLvParam.ExpandedHeight = 270;
            resources.ApplyResources(this._expandableLLvParam, "_expandableLLvParam");
            this._expandableLLvParam.HeaderTooltip = null;
            this._expandableLLvParam.Name = "_expandableLLvParam";
            // 
            // _groupZL
            // 
            this._groupZL.Controls.Add(this._tbLLvValue);
            this._groupZL.Controls.Add(this._lbLLvValue);
            this._groupZL.Controls.Add(this._cbxLLvColor);
            this._groupZL.Controls.Add(this._cmbLLvPosition);
            this._groupZL.Controls.Add(this._lbLLvPosition);
            this._groupZL.Controls.Add(this._lbLLvWidth);
            this._groupZL.Controls.Add(this._cmbLLvWidth);
            this._groupZL.Controls.Add(this._lbLLvLineStyle);
            this._groupZL.Controls.Add(this._btnLLvLabelId);
            this._groupZL.Controls.Add(this._cmbZLLineStyle);
            this._groupZL.Controls.Add(this._styleFontLLv);
            this._groupZL.Controls.Add(this._lbLLvFont);
            this._groupZL.Controls.Add(this._textBoxLLvLabelID);
            this._groupZL.Controls.Add(this._cmbLLvRotation);
            this._groupZL.Controls.Add(this._lbLLvLabelId);
            this._groupZL.Controls.Add(this._lbLLvRotation);
            this._groupZL.Controls.Add(this._lbLLvColor);
            this._groupZL.Controls.Add(this._styleColorLLv);
            resources.ApplyResources(this._groupZL, "_groupZL");
            this._groupZL.Name = "_groupZL";
            this._groupZL.TabStop = false;
            // 
            // _tbLLvValue
            // 
            resources.ApplyResources(this._tbLLvValue, "_tbLLvValue");
            this._tbLLvValue.Name = "_tbLLvValue";
            this._tt.SetToolTip(this._tbLLvValue, resources.GetString("_tbLLvValue.ToolTip"));
            this._tbLLvValue.TextChanged += new System.EventHandler(this.TbLvLineValueChanged);
            // 
            // _lbLLvValue
            // 
            resources.ApplyResources(this._lbLLvValue, "_lbLLvValue");
            this._lbLLvValue.Name = "_lbLLvValue";
            // 
            // _cbxLLvColor
            // 
            resources.ApplyResources(this._cbxLLvColor, "_cbxLLvColor");
            this._cbxLLvColor.Name = "_cbxLLvColor";
            this._tt.SetToolTip(this._cbxLLvColor, resources.GetString("_cbxLLvColor.ToolTip"));
            this._cbxLLvColor.UseVisualStyleBackColor = true;
            this._cbxLLvColor.CheckedChanged += new System.EventHandler(this.CbxUseColorChanged);
            // 
            // _cmbLLvPosition
            // 
            this._cmbLLvPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbLLvPosition.FormattingEnabled = true;
            this._cmbLLvPosition.Items.AddRange(new object[] {
            resources.GetString("_cmbLLvPosition.Items"),
            resources.GetString("_cmbLLvPosition.Items1"),
            resources.GetString("_cmbLLvPosition.Items2"),
            resources.GetString("_cmbLLvPosition.Items3"),
            resources.GetString("_cmbLLvPosition.Items4")});
            resources.ApplyResources(this._cmbLLvPosition, "_cmbLLvPosition");
            this._cmbLLvPosition.Name = "_cmbLLvPosition";
            this._tt.SetToolTip(this._cmbLLvPosition, resources.GetString("_cmbLLvPosition.ToolTip"));
            this._cmbLLvPosition.SelectedIndexChanged += new System.EventHandler(this.CmbLevelLabelPosChanged);
            // 
            // _lbLLvPosition
            // 
            resources.ApplyResources(this._lbLLvPosition, "_lbLLvPosition");
            this._lbLLvPosition.Name = "_lbLLvPosition";
            // 
            // _lbLLvWidth
            // 
            resources.ApplyResources(this._lbLLvWidth, "_lbLLvWidth");
            this._lbLLvWidth.Name = "_lbLLvWidth";
            // 
            // _cmbLLvWidth
            // 
            this._cmbLLvWidth.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cmbLLvWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cmbLLvWidth, "_cmbLLvWidth");
            this._cmbLLvWidth.Name = "_cmbLLvWidth";
            this._cmbLLvWidth.SelectedIndexChanged += new System.EventHandler(this.CmbLevelLineWidth);
            // 
            // _lbLLvLineStyle
            // 
            resources.ApplyResources(this._lbLLvLineStyle, "_lbLLvLineStyle");
            this._lbLLvLineStyle.Name = "_lbLLvLineStyle";
            // 
            // _btnLLvLabelId
            // 
            resources.ApplyResources(this._btnLLvLabelId, "_btnLLvLabelId");
            this._btnLLvLabelId.Name = "_btnLLvLabelId";
            this._btnLLvLabelId.Tag = "UpdateVar";
            this._btnLLvLabelId.Click += new System.EventHandler(this.OnClickLaunchInpAssTextLists);
            // 
            // _cmbZLLineStyle
            // 
            this._cmbZLLineStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cmbZLLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cmbZLLineStyle, "_cmbZLLineStyle");
            this._cmbZLLineStyle.Name = "_cmbZLLineStyle";
            this._cmbZLLineStyle.SelectedIndexChanged += new System.EventHandler(this.CmbLineStyleChanged);
            // 
            // _styleFontLLv
            // 
            resources.ApplyResources(this._styleFontLLv, "_styleFontLLv");
            this._styleFontLLv.Name = "_styleFontLLv";
            this._styleFontLLv.ToolTip = "Label font used for this level line";
            this._tt.SetToolTip(this._styleFontLLv, resources.GetString("_styleFontLLv.ToolTip"));
            // 
            // _lbLLvFont
            // 
            resources.ApplyResources(this._lbLLvFont, "_lbLLvFont");
            this._lbLLvFont.Name = "_lbLLvFont";
            // 
            // _textBoxLLvLabelID
            // 
            resources.ApplyResources(this._textBoxLLvLabelID, "_textBoxLLvLabelID");
            this._textBoxLLvLabelID.Name = "_textBoxLLvLabelID";
            this._tt.SetToolTip(this._textBoxLLvLabelID, resources.GetString("_textBoxLLvLabelID.ToolTip"));
            this._textBoxLLvLabelID.TextChanged += new System.EventHandler(this.LabelIDTextChanged);
            this._textBoxLLvLabelID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TbTextListsIDkeyPress);
            this._textBoxLLvLabelID.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TbTextListsIDkeyUp);
            // 
            // _cmbLLvRotation
            // 
            this._cmbLLvRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbLLvRotation.FormattingEnabled = true;
            this._cmbLLvRotation.Items.AddRange(new object[] {
            resources.GetString("_cmbLLvRotation.Items"),
            resources.GetString("_cmbLLvRotation.Items1"),
            resources.GetString("_cmbLLvRotation.Items2")});
            resources.ApplyResources(this._cmbLLvRotation, "_cmbLLvRotation");
            this._cmbLLvRotation.Name = "_cmbLLvRotation";
            this._tt.SetToolTip(this._cmbLLvRotation, resources.GetString("_cmbLLvRotation.ToolTip"));
            this._cmbLLvRotation.SelectedIndexChanged += new System.EventHandler(this.CmbLabelRotationChanged);
            // 
            // _lbLLvLabelId
            // 
            resources.ApplyResources(this._lbLLvLabelId, "_lbLLvLabelId");
            this._lbLLvLabelId.Name = "_lbLLvLabelId";
            // 
            // _lbLLvRotation
            // 
            resources.ApplyResources(this._lbLLvRotation, "_lbLLvRotation");
            this._lbLLvRotation.Name = "_lbLLvRotation";
            // 
            // _lbLLvColor
            // 
            resources.ApplyResources(this._lbLLvColor, "_lbLLvColor");
            this._lbLLvColor.Name = "_lbLLvColor";
            // 
            // _styleColorLLv
            // 
            resources.ApplyResources(this._styleColorLLv, "_styleColorLLv");
            this._styleColorLLv.Name = "_styleColorLLv";
            this._styleColorLLv.ToolTip = "Color of the line and label";
            this._tt.SetToolTip(this._styleColorLLv, resources.GetString("_styleColorLLv.ToolTip"));
            this._styleColorLLv.SelectedColorChanged += new System.EventHandler(this.SimpleColorPicker_SelectedColorChanged);
            // 
            // _lbSelect
            // 
            resources.ApplyResources(this._lbSelect, "_lbSelect");
            this._lbSelect.Name = "_lbSelect";
            // 
            // _numUpDown
            // 
            resources.ApplyResources(this._numUpDown, "_numUpDown");
            this._numUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._numUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numUpDown.Name = "_numUpDown";
            this._tt.SetToolTip(this._numUpDown, resources.GetString("_numUpDown.ToolTip"));
            this._numUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numUpDown.ValueChanged += new System.EventHandler(this.UpDownLvLineChanged);
            // 
            // _panelExtLabel
            // 
            resources.ApplyResources(this._panelExtLabel, "_panelExtLabel");
            this._panelExtLabel.Controls.Add(this._expandableLabelParam);
            this._panelExtLabel.Name = "_panelExtLabel";
            // 
            // _expandableLabelParam
            // 
            this._expandableLabelParam.BackColor = System.Drawing.Color.Transparent;
            this._expandableLabelParam.Collapsed = true;
            this._expandableLabelParam.Collapsible = true;
            this._expandableLabelParam.Controls.Add(this._cbxLabelColor);
            this._expandableLabelParam.Controls.Add(this._btbLabelId);
            this._expandableLabelParam.Controls.Add(this._textBoxLabelID);
            this._expandableLabelParam.Controls.Add(this._lbLabelId);
            this._expandableLabelParam.Controls.Add(this._styleFontLabel);
            this._expandableLabelParam.Controls.Add(this._lbFont);
            this._expandableLabelParam.Controls.Add(this._cmbLabelRotation);
            this._expandableLabelParam.Controls.Add(this._lbRotation);
            this._expandableLabelParam.Controls.Add(this._lbColor);
            this._expandableLabelParam.Controls.Add(this._styleColorLabel);
            this._expandableLabelParam.ExpandedHeight = 130;
            resources.ApplyResources(this._expandableLabelParam, "_expandableLabelParam");
            this._expandableLabelParam.HeaderTooltip = null;
            this._expandableLabelParam.Name = "_expandableLabelParam";
            // 
            // _cbxLabelColor
            // 
            resources.ApplyResources(this._cbxLabelColor, "_cbxLabelColor");
            this._cbxLabelColor.Name = "_cbxLabelColor";
            this._tt.SetToolTip(this._cbxLabelColor, resources.GetString("_cbxLabelColor.ToolTip"));
            this._cbxLabelColor.UseVisualStyleBackColor = true;
            this._cbxLabelColor.CheckedChanged += new System.EventHandler(this.CbxUseColorChanged);
            // 
            // _btbLabelId
            // 
            resources.ApplyResources(this._btbLabelId, "_btbLabelId");
            this._btbLabelId.Name = "_btbLabelId";
            this._btbLabelId.Tag = "UpdateVar";
            this._btbLabelId.Click += new System.EventHandler(this.OnClickLaunchInpAssTextLists);
            // 
            // _textBoxLabelID
            // 
            resources.ApplyResources(this._textBoxLabelID, "_textBoxLabelID");
            this._textBoxLabelID.Name = "_textBoxLabelID";
            this._tt.SetToolTip(this._textBoxLabelID, resources.GetString("_textBoxLabelID.ToolTip"));
            this._textBoxLabelID.TextChanged += new System.EventHandler(this.LabelIDTextChanged);
            this._textBoxLabelID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TbTextListsIDkeyPress);
            this._textBoxLabelID.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TbTextListsIDkeyUp);
            // 
            // _lbLabelId
            // 
            resources.ApplyResources(this._lbLabelId, "_lbLabelId");
            this._lbLabelId.Name = "_lbLabelId";
            // 
            // _styleFontLabel
            // 
            resources.ApplyResources(this._styleFontLabel, "_styleFontLabel");
            this._styleFontLabel.Name = "_styleFontLabel";
            this._styleFontLabel.ToolTip = "Font used for axis label";
            this._tt.SetToolTip(this._styleFontLabel, resources.GetString("_styleFontLabel.ToolTip"));
            // 
            // _lbFont
            // 
            resources.ApplyResources(this._lbFont, "_lbFont");
            this._lbFont.Name = "_lbFont";
            // 
            // _cmbLabelRotation
            // 
            this._cmbLabelRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbLabelRotation.FormattingEnabled = true;
            this._cmbLabelRotation.Items.AddRange(new object[] {
            resources.GetString("_cmbLabelRotation.Items"),
            resources.GetString("_cmbLabelRotation.Items1"),
            resources.GetString("_cmbLabelRotation.Items2")});
            resources.ApplyResources(this._cmbLabelRotation, "_cmbLabelRotation");
            this._cmbLabelRotation.Name = "_cmbLabelRotation";
            this._tt.SetToolTip(this._cmbLabelRotation, resources.GetString("_cmbLabelRotation.ToolTip"));
            this._cmbLabelRotation.SelectedIndexChanged += new System.EventHandler(this.CmbLabelRotationChanged);
            // 
            // _lbRotation
            // 
            resources.ApplyResources(this._lbRotation, "_lbRotation");
            this._lbRotation.Name = "_lbRotation";
            // 
            // _lbColor
            // 
            resources.ApplyResources(this._lbColor, "_lbColor");
            this._lbColor.Name = "_lbColor";
            // 
            // _styleColorLabel
            // 
            resources.ApplyResources(this._styleColorLabel, "_styleColorLabel");
            this._styleColorLabel.Name = "_styleColorLabel";
            this._styleColorLabel.ToolTip = "Label color";
            this._tt.SetToolTip(this._styleColorLabel, resources.GetString("_styleColorLabel.ToolTip"));
            this._styleColorLabel.SelectedColorChanged += new System.EventHandler(this.SimpleColorPicker_SelectedColorChanged);
            // 
            // _panelExtDisplay
            // 
            resources.ApplyResources(this._panelExtDisplay, "_panelExtDisplay");
            this._panelExtDisplay.Controls.Add(this.expandableGroupBox1);
            this._panelExtDisplay.Name = "_panelExtDisplay";
            // 
            // expandableGroupBox1
            // 
            this.expandableGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.expandableGroupBox1.Collapsed = true;
            this.expandableGroupBox1.Collapsible = true;
            this.expandableGroupBox1.Controls.Add(this._cbxNoAxesOverlapOnOrigin);
            this.expandableGroupBox1.Controls.Add(this._cbxOverW);
            this.expandableGroupBox1.Controls.Add(this._cbxDispMiddle);
            this.expandableGroupBox1.Controls.Add(this._cbxNoExtraSpace);
            this.expandableGroupBox1.Controls.Add(this._cbxDispMax);
            this.expandableGroupBox1.Controls.Add(this._cbxDispMin);
            this.expandableGroupBox1.Controls.Add(this._cbxDispRuler);
            this.expandableGroupBox1.Controls.Add(this._cbxDispNum);
            this.expandableGroupBox1.ExpandedHeight = 126;
            resources.ApplyResources(this.expandableGroupBox1, "expandableGroupBox1");
            this.expandableGroupBox1.HeaderTooltip = null;
            this.expandableGroupBox1.Name = "expandableGroupBox1";
            // 
            // _cbxNoAxesOverlapOnOrigin
            // 
            resources.ApplyResources(this._cbxNoAxesOverlapOnOrigin, "_cbxNoAxesOverlapOnOrigin");
            this._cbxNoAxesOverlapOnOrigin.Name = "_cbxNoAxesOverlapOnOrigin";
            this._cbxNoAxesOverlapOnOrigin.UseVisualStyleBackColor = true;
            this._cbxNoAxesOverlapOnOrigin.CheckedChanged += new System.EventHandler(this.CbxOptionsCheckedChanged);
            // 
            // _cbxOverW
            // 
            resources.ApplyResources(this._cbxOverW, "_cbxOverW");
            this._cbxOverW.Name = "_cbxOverW";
            this._cbxOverW.UseVisualStyleBackColor = true;
            this._cbxOverW.CheckedChanged += new System.EventHandler(this.CbxOptionsCheckedChanged);
            // 
            // _cbxDispMiddle
            // 
            resources.ApplyResources(this._cbxDispMiddle, "_cbxDispMiddle");
            this._cbxDispMiddle.Name = "_cbxDispMiddle";
            this._cbxDispMiddle.UseVisualStyleBackColor = true;
            this._cbxDispMiddle.CheckedChanged += new System.EventHandler(this.CbxOptionsCheckedChanged);
            // 
            // _cbxNoExtraSpace
            // 
            resources.ApplyResources(this._cbxNoExtraSpace, "_cbxNoExtraSpace");
            this._cbxNoExtraSpace.Name = "_cbxNoExtraSpace";
            this._cbxNoExtraSpace.UseVisualStyleBackColor = true;
            this._cbxNoExtraSpace.CheckedChanged += new System.EventHandler(this.CbxOptionsCheckedChanged);
            // 
            // _cbxDispMax
            // 
            resources.ApplyResources(this._cbxDispMax, "_cbxDispMax");
            this._cbxDispMax.Name = "_cbxDispMax";
            this._cbxDispMax.UseVisualStyleBackColor = true;
            this._cbxDispMax.CheckedChanged += new System.EventHandler(this.CbxOptionsCheckedChanged);
            // 
            // _cbxDispMin
            // 
            resources.ApplyResources(this._cbxDispMin, "_cbxDispMin");
            this._cbxDispMin.Name = "_cbxDispMin";
            this._cbxDispMin.UseVisualStyleBackColor = true;
            this._cbxDispMin.CheckedChanged += new System.EventHandler(this.CbxOptionsCheckedChanged);
            // 
            // _cbxDispRuler
            // 
            resources.ApplyResources(this._cbxDispRuler, "_cbxDispRuler");
            this._cbxDispRuler.Name = "_cbxDispRuler";
            this._cbxDispRuler.UseVisualStyleBackColor = true;
            this._cbxDispRuler.CheckedChanged += new System.EventHandler(this.CbxOptionsCheckedChanged);
            // 
            // _cbxDispNum
            // 
            resources.ApplyResources(this._cbxDispNum, "_cbxDispNum");
            this._cbxDispNum.Name = "_cbxDispNum";
            this._cbxDispNum.UseVisualStyleBackColor = true;
            this._cbxDispNum.CheckedChanged += new System.EventHandler(this.CbxOptionsCheckedChanged);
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
            this._expandableVar.Controls.Add(this._panelAxisVar);
            this._expandableVar.Controls.Add(this._btLaunchIAAxisVar);
            this._expandableVar.Controls.Add(this.label19);
            this._expandableVar.ExpandedHeight = 54;
            resources.ApplyResources(this._expandableVar, "_expandableVar");
            this._expandableVar.HeaderTooltip = null;
            this._expandableVar.Name = "_expandableVar";
            // 
            // _panelAxisVar
            // 
            this._panelAxisVar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this._panelAxisVar, "_panelAxisVar");
            this._panelAxisVar.Name = "_panelAxisVar";
            this._tt.SetToolTip(this._panelAxisVar, resources.GetString("_panelAxisVar.ToolTip"));
            // 
            // _btLaunchIAAxisVar
            // 
            resources.ApplyResources(this._btLaunchIAAxisVar, "_btLaunchIAAxisVar");
            this._btLaunchIAAxisVar.Name = "_btLaunchIAAxisVar";
            this._btLaunchIAAxisVar.Tag = "UpdateVar";
            this._tt.SetToolTip(this._btLaunchIAAxisVar, resources.GetString("_btLaunchIAAxisVar.ToolTip"));
            this._btLaunchIAAxisVar.Click += new System.EventHandler(this.OnClickLaunchInpAss);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // _groupAxSettings
            // 
            resources.ApplyResources(this._groupAxSettings, "_groupAxSettings");
            this._groupAxSettings.Controls.Add(this._groupBoxDispMode);
            this._groupAxSettings.Controls.Add(this._panelExtension);
            this._groupAxSettings.Controls.Add(this.label1);
            this._groupAxSettings.Controls.Add(this._styleColorAxis);
            this._groupAxSettings.Controls.Add(this._groupBoxBg);
            this._groupAxSettings.Name = "_groupAxSettings";
            this._groupAxSettings.TabStop = false;
            // 
            // _styleColorAxis
            // 
            resources.ApplyResources(this._styleColorAxis, "_styleColorAxis");
            this._styleColorAxis.Name = "_styleColorAxis";
            this._styleColorAxis.ToolTip = "Axis color";
            this._tt.SetToolTip(this._styleColorAxis, resources.GetString("_styleColorAxis.ToolTip"));
            this._styleColorAxis.SelectedColorChanged += new System.EventHandler(this.SimpleColorPicker_SelectedColorChanged);
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // AxisUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._groupAxSettings);
            resources.ApplyResources(this, "$this");
            this.Name = "AxisUserControl";
            this._groupBoxDispMode.ResumeLayout(false);
            this._groupBoxDispMode.PerformLayout();
            this._groupBoxBg.ResumeLayout(false);
            this._groupBoxBg.PerformLayout();
            this._panelExtension.ResumeLayout(false);
            this._panelExtension.PerformLayout();
            this._panelLvLine.ResumeLayout(false);
            this._expandableLLvParam.ResumeLayout(false);
            this._groupZL.ResumeLayout(false);
            this._groupZL.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numUpDown)).EndInit();
            this._panelExtLabel.ResumeLayout(false);
            this._expandableLabelParam.ResumeLayout(false);
            this._expandableLabelParam.PerformLayout();
            this._panelExtDisplay.ResumeLayout(false);
            this.expandableGroupBox1.ResumeLayout(false);
            this.expandableGroupBox1.PerformLayout();
            this._panelExtVar.ResumeLayout(false);
            this._expandableVar.ResumeLayout(false);
            this._groupAxSettings.ResumeLayout(false);
            this._groupAxSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox _groupBoxDispMode;
        private System.Windows.Forms.CheckBox _cbxAutoscale;
        private System.Windows.Forms.TextBox _tbMax;
        private System.Windows.Forms.TextBox _tbMin;
        private System.Windows.Forms.Label _lbMin;
        internal System.Windows.Forms.ComboBox _cmbPosition;
        internal System.Windows.Forms.Label lbPosition;
        private System.Windows.Forms.GroupBox _groupBoxBg;
        private System.Windows.Forms.ComboBox _cmbBackground;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label1;
        private PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl _styleColorAxis;
        private System.Windows.Forms.Panel _panelExtension;
        private System.Windows.Forms.Panel _panelExtDisplay;
        private PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox expandableGroupBox1;
        private System.Windows.Forms.CheckBox _cbxDispMax;
        private System.Windows.Forms.CheckBox _cbxDispMin;
        private System.Windows.Forms.CheckBox _cbxDispRuler;
        private System.Windows.Forms.CheckBox _cbxDispNum;
        private System.Windows.Forms.Panel _panelExtLabel;
        private PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox _expandableLabelParam;
        private System.Windows.Forms.ComboBox _cmbLabelRotation;
        private System.Windows.Forms.Label _lbRotation;
        private System.Windows.Forms.Label _lbColor;
        private PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl _styleColorLabel;
        private PELTELOR.ElreVia.VisualElem.Trace.Common.StyleFontSelectionControl _styleFontLabel;
        private System.Windows.Forms.Label _lbFont;
        private System.Windows.Forms.Panel _panelLvLine;
        private PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox _expandableLLvParam;
        private System.Windows.Forms.GroupBox _groupAxSettings;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.Panel _panelColor;
        private System.Windows.Forms.Panel _panelExtVar;
        private PELTELOR.ElreVia.Controls.Controls.ExpandableGroupBox _expandableVar;
        private System.Windows.Forms.Panel _panelAxisVar;
        private System.Windows.Forms.Button _btLaunchIAAxisVar;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox _cbxOverW;
        private System.Windows.Forms.CheckBox _cbxDispMiddle;
        private System.Windows.Forms.CheckBox _cbxNoExtraSpace;
        private System.Windows.Forms.Button _btbLabelId;
        private System.Windows.Forms.TextBox _textBoxLabelID;
        private System.Windows.Forms.Label _lbLabelId;
        private System.Windows.Forms.Button _btnLLvLabelId;
        private System.Windows.Forms.TextBox _textBoxLLvLabelID;
        private System.Windows.Forms.Label _lbLLvLabelId;
        private PELTELOR.ElreVia.VisualElem.Trace.Common.StyleFontSelectionControl _styleFontLLv;
        private System.Windows.Forms.Label _lbLLvFont;
        private System.Windows.Forms.ComboBox _cmbLLvRotation;
        private System.Windows.Forms.Label _lbLLvRotation;
        private System.Windows.Forms.Label _lbLLvColor;
        private PELTELOR.ElreVia.VisualElem.Trace.Common.StyleColorSelectionControl _styleColorLLv;
        private System.Windows.Forms.Label _lbSelect;
        private System.Windows.Forms.NumericUpDown _numUpDown;
        private System.Windows.Forms.GroupBox _groupZL;
        private System.Windows.Forms.Label _lbLLvLineStyle;
        private PELTELOR.ElreVia.Controls.Controls.IconComboBox _cmbZLLineStyle;
        private System.Windows.Forms.Label _lbLLvWidth;
        private PELTELOR.ElreVia.Controls.Controls.IconComboBox _cmbLLvWidth;
        private System.Windows.Forms.ComboBox _cmbLLvPosition;
        private System.Windows.Forms.Label _lbLLvPosition;
        private System.Windows.Forms.ToolTip _tt;
        private System.Windows.Forms.CheckBox _cbxLabelColor;
        private System.Windows.Forms.CheckBox _cbxLLvColor;
        private System.Windows.Forms.TextBox _tbLLvValue;
        private System.Windows.Forms.Label _lbLLvValue;
        private System.Windows.Forms.CheckBox _cbxNoAxesOverlapOnOrigin;
    }
}
