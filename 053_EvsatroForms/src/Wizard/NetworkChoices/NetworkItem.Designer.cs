namespace Evsatro.Forms.Wizard.NetworkChoices
{
	public partial class NetworkItem
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private System.Windows.Forms.ComboBox comboBox;
		private System.Windows.Forms.CheckBox checkBox;
		private System.Windows.Forms.Label netName;

		/// <summary>
		///     Clean up any resources being used.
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

		private void InitializeComponent()
		{
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.comboBox = new System.Windows.Forms.ComboBox();
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.netName = new System.Windows.Forms.Label();
			this.tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.AutoSize = true;
			this.tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel.ColumnCount = 1;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel.Controls.Add(this.comboBox, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.checkBox, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.netName, 0, 0);
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 3;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.Size = new System.Drawing.Size(150, 63);
			this.tableLayoutPanel.TabIndex = 0;
			// 
			// comboBox
			// 
			this.comboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox.FormattingEnabled = true;
			this.comboBox.Location = new System.Drawing.Point(3, 19);
			this.comboBox.Name = "comboBox";
			this.comboBox.Size = new System.Drawing.Size(144, 21);
			this.comboBox.TabIndex = 0;
			this.comboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedTypeChanged);
			// 
			// checkBox
			// 
			this.checkBox.AutoSize = true;
			this.checkBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkBox.Location = new System.Drawing.Point(3, 43);
			this.checkBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(144, 17);
			this.checkBox.TabIndex = 1;
			this.checkBox.Text = Evsatro.Resources.Strings.CpuNetOption_FailureMode;
			this.checkBox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.checkBox.UseVisualStyleBackColor = true;
			// 
			// netName
			// 
			this.netName.AutoSize = true;
			this.netName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.netName.Location = new System.Drawing.Point(3, 3);
			this.netName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.netName.Name = "netName";
			this.netName.Size = new System.Drawing.Size(144, 13);
			this.netName.TabIndex = 2;
			this.netName.Text = "NET#";
			this.netName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// NetworkItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tableLayoutPanel);
			this.Name = "NetworkItem";
			this.Size = new System.Drawing.Size(150, 63);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
