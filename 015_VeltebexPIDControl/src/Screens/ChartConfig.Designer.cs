namespace Veltebex.PIDControl.Screens
{
    partial class ChartConfig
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartConfig));
			this.axisYGroup = new System.Windows.Forms.GroupBox();
			this.axisYDisplayMode = new System.Windows.Forms.Label();
			this.axisYModeCombo = new System.Windows.Forms.ComboBox();
			this.yMaxNum = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.yMaxLabel = new System.Windows.Forms.Label();
			this.yMinLabel = new System.Windows.Forms.Label();
			this.yMinNum = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.axisXGroup = new System.Windows.Forms.GroupBox();
			this.axisXDisplayModeLabel = new System.Windows.Forms.Label();
			this.pointsOnChartNum = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.pointsOnChartLabel = new System.Windows.Forms.Label();
			this.axisXModeCombo = new System.Windows.Forms.ComboBox();
			this.displacementNum = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.displacementLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.defaultButton = new System.Windows.Forms.Button();
			this.chartDetailsGroup = new System.Windows.Forms.GroupBox();
			this.sampleTimeNum = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.sampleTimeLabel = new System.Windows.Forms.Label();
			this.storedPointsNum = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.storedPointsLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.axisYGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.yMaxNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yMinNum)).BeginInit();
			this.axisXGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pointsOnChartNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.displacementNum)).BeginInit();
			this.chartDetailsGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sampleTimeNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.storedPointsNum)).BeginInit();
			this.SuspendLayout();
			// 
			// axisYGroup
			// 
			this.axisYGroup.Controls.Add(this.axisYDisplayMode);
			this.axisYGroup.Controls.Add(this.axisYModeCombo);
			this.axisYGroup.Controls.Add(this.yMaxNum);
			this.axisYGroup.Controls.Add(this.yMaxLabel);
			this.axisYGroup.Controls.Add(this.yMinLabel);
			this.axisYGroup.Controls.Add(this.yMinNum);
			this.axisYGroup.Location = new System.Drawing.Point(161, 4);
			this.axisYGroup.Name = "axisYGroup";
			this.axisYGroup.Size = new System.Drawing.Size(150, 152);
			this.axisYGroup.TabIndex = 67;
			this.axisYGroup.TabStop = false;
			this.axisYGroup.Text = "Axis Y";
			// 
			// axisYDisplayMode
			// 
			this.axisYDisplayMode.AutoSize = true;
			this.axisYDisplayMode.Location = new System.Drawing.Point(4, 18);
			this.axisYDisplayMode.Name = "axisYDisplayMode";
			this.axisYDisplayMode.Size = new System.Drawing.Size(71, 13);
			this.axisYDisplayMode.TabIndex = 105;
			this.axisYDisplayMode.Text = "Display Mode";
			// 
			// axisYModeCombo
			// 
			this.axisYModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.axisYModeCombo.FormattingEnabled = true;
			this.axisYModeCombo.Location = new System.Drawing.Point(6, 35);
			this.axisYModeCombo.Name = "axisYModeCombo";
			this.axisYModeCombo.Size = new System.Drawing.Size(136, 21);
			this.axisYModeCombo.TabIndex = 97;
			this.axisYModeCombo.SelectedIndexChanged += new System.EventHandler(this.axisYCombo_SelectedIndexChanged);
			// 
			// yMaxNum
			// 
			this.yMaxNum.Location = new System.Drawing.Point(6, 123);
			this.yMaxNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.yMaxNum.Name = "yMaxNum";
			this.yMaxNum.Size = new System.Drawing.Size(136, 20);
			this.yMaxNum.TabIndex = 95;
			this.yMaxNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.yMaxNum.ValueChanged += new System.EventHandler(this.yMaxNum_ValueChanged);
			// 
			// yMaxLabel
			// 
			this.yMaxLabel.AutoSize = true;
			this.yMaxLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
				((byte)(0)));
			this.yMaxLabel.Location = new System.Drawing.Point(4, 106);
			this.yMaxLabel.Name = "yMaxLabel";
			this.yMaxLabel.Size = new System.Drawing.Size(40, 13);
			this.yMaxLabel.TabIndex = 93;
			this.yMaxLabel.Text = "Y Max:";
			// 
			// yMinLabel
			// 
			this.yMinLabel.AutoSize = true;
			this.yMinLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
				((byte)(0)));
			this.yMinLabel.Location = new System.Drawing.Point(4, 62);
			this.yMinLabel.Name = "yMinLabel";
			this.yMinLabel.Size = new System.Drawing.Size(37, 13);
			this.yMinLabel.TabIndex = 92;
			this.yMinLabel.Text = "Y Min:";
			// 
			// yMinNum
			// 
			this.yMinNum.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.yMinNum.Location = new System.Drawing.Point(6, 79);
			this.yMinNum.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.yMinNum.Name = "yMinNum";
			this.yMinNum.Size = new System.Drawing.Size(136, 20);
			this.yMinNum.TabIndex = 94;
			this.yMinNum.ValueChanged += new System.EventHandler(this.yMinNum_ValueChanged);
			// 
			// axisXGroup
			// 
			this.axisXGroup.Controls.Add(this.axisXDisplayModeLabel);
			this.axisXGroup.Controls.Add(this.pointsOnChartNum);
			this.axisXGroup.Controls.Add(this.pointsOnChartLabel);
			this.axisXGroup.Controls.Add(this.axisXModeCombo);
			this.axisXGroup.Controls.Add(this.displacementNum);
			this.axisXGroup.Controls.Add(this.displacementLabel);
			this.axisXGroup.Location = new System.Drawing.Point(6, 4);
			this.axisXGroup.MinimumSize = new System.Drawing.Size(135, 0);
			this.axisXGroup.Name = "axisXGroup";
			this.axisXGroup.Size = new System.Drawing.Size(150, 152);
			this.axisXGroup.TabIndex = 92;
			this.axisXGroup.TabStop = false;
			this.axisXGroup.Text = "Axis X";
			// 
			// axisXDisplayModeLabel
			// 
			this.axisXDisplayModeLabel.AutoSize = true;
			this.axisXDisplayModeLabel.Location = new System.Drawing.Point(4, 18);
			this.axisXDisplayModeLabel.Name = "axisXDisplayModeLabel";
			this.axisXDisplayModeLabel.Size = new System.Drawing.Size(71, 13);
			this.axisXDisplayModeLabel.TabIndex = 105;
			this.axisXDisplayModeLabel.Text = "Display Mode";
			// 
			// pointsOnChartNum
			// 
			this.pointsOnChartNum.Location = new System.Drawing.Point(6, 79);
			this.pointsOnChartNum.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
			this.pointsOnChartNum.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.pointsOnChartNum.Name = "pointsOnChartNum";
			this.pointsOnChartNum.Size = new System.Drawing.Size(136, 20);
			this.pointsOnChartNum.TabIndex = 82;
			this.pointsOnChartNum.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// pointsOnChartLabel
			// 
			this.pointsOnChartLabel.AutoSize = true;
			this.pointsOnChartLabel.Location = new System.Drawing.Point(4, 62);
			this.pointsOnChartLabel.Name = "pointsOnChartLabel";
			this.pointsOnChartLabel.Size = new System.Drawing.Size(82, 13);
			this.pointsOnChartLabel.TabIndex = 83;
			this.pointsOnChartLabel.Text = "Points on Chart:";
			// 
			// axisXModeCombo
			// 
			this.axisXModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.axisXModeCombo.FormattingEnabled = true;
			this.axisXModeCombo.Location = new System.Drawing.Point(6, 35);
			this.axisXModeCombo.Name = "axisXModeCombo";
			this.axisXModeCombo.Size = new System.Drawing.Size(136, 21);
			this.axisXModeCombo.TabIndex = 97;
			// 
			// displacementNum
			// 
			this.displacementNum.Location = new System.Drawing.Point(6, 123);
			this.displacementNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.displacementNum.Name = "displacementNum";
			this.displacementNum.Size = new System.Drawing.Size(136, 20);
			this.displacementNum.TabIndex = 85;
			this.displacementNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// displacementLabel
			// 
			this.displacementLabel.AutoSize = true;
			this.displacementLabel.Location = new System.Drawing.Point(4, 106);
			this.displacementLabel.Name = "displacementLabel";
			this.displacementLabel.Size = new System.Drawing.Size(84, 13);
			this.displacementLabel.TabIndex = 86;
			this.displacementLabel.Text = "X Displacement:";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(121, 162);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 101;
			this.okButton.Text = global::Veltebex.PIDControl.Properties.Resources.OkButton_Text;
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// defaultButton
			// 
			this.defaultButton.Location = new System.Drawing.Point(202, 162);
			this.defaultButton.Name = "defaultButton";
			this.defaultButton.Size = new System.Drawing.Size(75, 23);
			this.defaultButton.TabIndex = 102;
			this.defaultButton.Text = global::Veltebex.PIDControl.Properties.Resources.DefaultButton_Text;
			this.defaultButton.UseVisualStyleBackColor = true;
			this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
			// 
			// chartDetailsGroup
			// 
			this.chartDetailsGroup.BackColor = System.Drawing.Color.Transparent;
			this.chartDetailsGroup.Controls.Add(this.sampleTimeNum);
			this.chartDetailsGroup.Controls.Add(this.sampleTimeLabel);
			this.chartDetailsGroup.Controls.Add(this.storedPointsNum);
			this.chartDetailsGroup.Controls.Add(this.storedPointsLabel);
			this.chartDetailsGroup.Location = new System.Drawing.Point(316, 4);
			this.chartDetailsGroup.Name = "chartDetailsGroup";
			this.chartDetailsGroup.Size = new System.Drawing.Size(150, 152);
			this.chartDetailsGroup.TabIndex = 103;
			this.chartDetailsGroup.TabStop = false;
			this.chartDetailsGroup.Text = "Chart Details";
			// 
			// sampleTimeNum
			// 
			this.sampleTimeNum.Location = new System.Drawing.Point(8, 79);
			this.sampleTimeNum.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.sampleTimeNum.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.sampleTimeNum.Name = "sampleTimeNum";
			this.sampleTimeNum.Size = new System.Drawing.Size(136, 20);
			this.sampleTimeNum.TabIndex = 85;
			this.sampleTimeNum.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			// 
			// sampleTimeLabel
			// 
			this.sampleTimeLabel.AutoSize = true;
			this.sampleTimeLabel.Location = new System.Drawing.Point(6, 62);
			this.sampleTimeLabel.Name = "sampleTimeLabel";
			this.sampleTimeLabel.Size = new System.Drawing.Size(93, 13);
			this.sampleTimeLabel.TabIndex = 84;
			this.sampleTimeLabel.Text = "Sample Time (ms):";
			// 
			// storedPointsNum
			// 
			this.storedPointsNum.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.storedPointsNum.Location = new System.Drawing.Point(8, 35);
			this.storedPointsNum.Maximum = new decimal(new int[] {
            10800,
            0,
            0,
            0});
			this.storedPointsNum.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.storedPointsNum.Name = "storedPointsNum";
			this.storedPointsNum.Size = new System.Drawing.Size(136, 20);
			this.storedPointsNum.TabIndex = 83;
			this.storedPointsNum.Value = new decimal(new int[] {
            1200,
            0,
            0,
            0});
			// 
			// storedPointsLabel
			// 
			this.storedPointsLabel.AutoSize = true;
			this.storedPointsLabel.Location = new System.Drawing.Point(6, 18);
			this.storedPointsLabel.Name = "storedPointsLabel";
			this.storedPointsLabel.Size = new System.Drawing.Size(73, 13);
			this.storedPointsLabel.TabIndex = 0;
			this.storedPointsLabel.Text = "Stored Points:";
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(283, 162);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 104;
			this.cancelButton.Text = global::Veltebex.PIDControl.Properties.Resources.Cancel_Text;
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// ChartConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(474, 189);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.chartDetailsGroup);
			this.Controls.Add(this.defaultButton);
			this.Controls.Add(this.axisYGroup);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.axisXGroup);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChartConfig";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Chart Configuration";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartConfig_FormClosing);
			this.Load += new System.EventHandler(this.ChartConfig_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ChartConfig_KeyPress);
			this.axisYGroup.ResumeLayout(false);
			this.axisYGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.yMaxNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yMinNum)).EndInit();
			this.axisXGroup.ResumeLayout(false);
			this.axisXGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pointsOnChartNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.displacementNum)).EndInit();
			this.chartDetailsGroup.ResumeLayout(false);
			this.chartDetailsGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sampleTimeNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.storedPointsNum)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.GroupBox axisYGroup;
		private System.Windows.Forms.ComboBox axisYModeCombo;
		private System.Windows.Forms.NumericUpDown yMaxNum;
		private System.Windows.Forms.Label yMaxLabel;
		private System.Windows.Forms.Label yMinLabel;
		private System.Windows.Forms.NumericUpDown yMinNum;
		private System.Windows.Forms.GroupBox axisXGroup;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label displacementLabel;
		private System.Windows.Forms.NumericUpDown displacementNum;
		private System.Windows.Forms.Label pointsOnChartLabel;
		private System.Windows.Forms.NumericUpDown pointsOnChartNum;
		private System.Windows.Forms.Button defaultButton;
		private System.Windows.Forms.ComboBox axisXModeCombo;
		private System.Windows.Forms.GroupBox chartDetailsGroup;
		private System.Windows.Forms.NumericUpDown storedPointsNum;
		private System.Windows.Forms.Label storedPointsLabel;
		private System.Windows.Forms.NumericUpDown sampleTimeNum;
		private System.Windows.Forms.Label sampleTimeLabel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label axisYDisplayMode;
		private System.Windows.Forms.Label axisXDisplayModeLabel;
    }
}
