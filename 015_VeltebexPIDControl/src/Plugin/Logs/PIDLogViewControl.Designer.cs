namespace Veltebex.PIDControl.Plugin.Logs
{
    partial class PIDLogViewControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.logPIDControllersDataGrid = new System.Windows.Forms.DataGridView();
            this.buttonsFlowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.logStartButton = new System.Windows.Forms.Button();
            this.logDeleteButton = new System.Windows.Forms.Button();
            this.logReadButton = new System.Windows.Forms.Button();
            this.logSaveButton = new System.Windows.Forms.Button();
            this.logDescriptionGroupBox = new System.Windows.Forms.GroupBox();
            this.logDescTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.logMaxSizeLabel = new System.Windows.Forms.Label();
            this.logSampleLabel = new System.Windows.Forms.Label();
            this.logSampleNumericUpDown = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.logRecordTimeLabel = new System.Windows.Forms.Label();
            this.logRecordTimeValueLabel = new System.Windows.Forms.Label();
            this.logEnableCheckBox = new System.Windows.Forms.CheckBox();
            this.logFileSizeLabel = new System.Windows.Forms.Label();
            this.logMaxSizeNumericUpDown = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.kbLabel = new System.Windows.Forms.Label();
            this.msLabel = new System.Windows.Forms.Label();
            this.logFileSizeProgressBar = new System.Windows.Forms.ProgressBar();
            this.logPercentageLabel = new System.Windows.Forms.Label();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sampleDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PIDLogObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logPIDControllersDataGrid)).BeginInit();
            this.buttonsFlowLayout.SuspendLayout();
            this.logDescriptionGroupBox.SuspendLayout();
            this.logDescTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logSampleNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logMaxSizeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIDLogObjectBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.ColumnCount = 2;
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mainTableLayoutPanel.Controls.Add(this.logPIDControllersDataGrid, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.buttonsFlowLayout, 0, 2);
            this.mainTableLayoutPanel.Controls.Add(this.logDescriptionGroupBox, 0, 0);
            this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.RowCount = 3;
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 165F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.mainTableLayoutPanel.Size = new System.Drawing.Size(330, 390);
            this.mainTableLayoutPanel.TabIndex = 2;
            // 
            // logPIDControllersDataGrid
            // 
            this.logPIDControllersDataGrid.AllowUserToAddRows = false;
            this.logPIDControllersDataGrid.AllowUserToDeleteRows = false;
            this.logPIDControllersDataGrid.AllowUserToResizeColumns = false;
            this.logPIDControllersDataGrid.AllowUserToResizeRows = false;
            this.logPIDControllersDataGrid.AutoGenerateColumns = false;
            this.logPIDControllersDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.logPIDControllersDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn,
            this.sampleDataGridViewTextBoxColumn,
            this.statusDataGridViewTextBoxColumn});
            this.mainTableLayoutPanel.SetColumnSpan(this.logPIDControllersDataGrid, 2);
            this.logPIDControllersDataGrid.DataSource = this.PIDLogObjectBindingSource;
            this.logPIDControllersDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logPIDControllersDataGrid.Location = new System.Drawing.Point(3, 168);
            this.logPIDControllersDataGrid.MultiSelect = false;
            this.logPIDControllersDataGrid.Name = "logPIDControllersDataGrid";
            this.logPIDControllersDataGrid.ReadOnly = true;
            this.logPIDControllersDataGrid.RowHeadersWidth = 5;
            this.logPIDControllersDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.logPIDControllersDataGrid.Size = new System.Drawing.Size(324, 162);
            this.logPIDControllersDataGrid.TabIndex = 5;
            this.logPIDControllersDataGrid.SelectionChanged += new System.EventHandler(this.logPIDControllersDataGrid_SelectionChanged);
            // 
            // buttonsFlowLayout
            // 
            this.buttonsFlowLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonsFlowLayout.AutoSize = true;
            this.buttonsFlowLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainTableLayoutPanel.SetColumnSpan(this.buttonsFlowLayout, 2);
            this.buttonsFlowLayout.Controls.Add(this.logStartButton);
            this.buttonsFlowLayout.Controls.Add(this.logDeleteButton);
            this.buttonsFlowLayout.Controls.Add(this.logReadButton);
            this.buttonsFlowLayout.Controls.Add(this.logSaveButton);
            this.buttonsFlowLayout.Enabled = false;
            this.buttonsFlowLayout.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonsFlowLayout.Location = new System.Drawing.Point(3, 336);
            this.buttonsFlowLayout.Name = "buttonsFlowLayout";
            this.buttonsFlowLayout.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.buttonsFlowLayout.Size = new System.Drawing.Size(324, 51);
            this.buttonsFlowLayout.TabIndex = 4;
            this.buttonsFlowLayout.WrapContents = false;
            // 
            // logStartButton
            // 
            this.logStartButton.AutoSize = true;
            this.logStartButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logStartButton.Location = new System.Drawing.Point(246, 6);
            this.logStartButton.Name = "logStartButton";
            this.logStartButton.Size = new System.Drawing.Size(75, 23);
            this.logStartButton.TabIndex = 0;
            this.logStartButton.Text = global::Veltebex.PIDControl.Plugin.Properties.Resources.logCreateFile_Text;
            this.logStartButton.UseVisualStyleBackColor = true;
            this.logStartButton.Click += new System.EventHandler(this.logStartButton_Click);
            // 
            // logDeleteButton
            // 
            this.logDeleteButton.AutoSize = true;
            this.logDeleteButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logDeleteButton.Location = new System.Drawing.Point(165, 6);
            this.logDeleteButton.Name = "logDeleteButton";
            this.logDeleteButton.Size = new System.Drawing.Size(75, 23);
            this.logDeleteButton.TabIndex = 1;
            this.logDeleteButton.Text = global::Veltebex.PIDControl.Plugin.Properties.Resources.Delete_Text;
            this.logDeleteButton.UseVisualStyleBackColor = true;
            this.logDeleteButton.Click += new System.EventHandler(this.logDeleteButton_Click);
            // 
            // logReadButton
            // 
            this.logReadButton.AutoSize = true;
            this.logReadButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logReadButton.Location = new System.Drawing.Point(84, 6);
            this.logReadButton.Name = "logReadButton";
            this.logReadButton.Size = new System.Drawing.Size(75, 23);
            this.logReadButton.TabIndex = 2;
            this.logReadButton.Text = global::Veltebex.PIDControl.Plugin.Properties.Resources.Read_Text;
            this.logReadButton.UseVisualStyleBackColor = true;
            this.logReadButton.Click += new System.EventHandler(this.logReadButton_Click);
            // 
            // logSaveButton
            // 
            this.logSaveButton.AutoSize = true;
            this.logSaveButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logSaveButton.Location = new System.Drawing.Point(3, 6);
            this.logSaveButton.Name = "logSaveButton";
            this.logSaveButton.Size = new System.Drawing.Size(75, 23);
            this.logSaveButton.TabIndex = 3;
            this.logSaveButton.Text = global::Veltebex.PIDControl.Plugin.Properties.Resources.SaveLink_Text;
            this.logSaveButton.UseVisualStyleBackColor = true;
            this.logSaveButton.Click += new System.EventHandler(this.logSaveButton_Click);
            // 
            // logDescriptionGroupBox
            // 
            this.mainTableLayoutPanel.SetColumnSpan(this.logDescriptionGroupBox, 2);
            this.logDescriptionGroupBox.Controls.Add(this.logDescTableLayout);
            this.logDescriptionGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logDescriptionGroupBox.Location = new System.Drawing.Point(0, 0);
            this.logDescriptionGroupBox.Margin = new System.Windows.Forms.Padding(0);
            this.logDescriptionGroupBox.Name = "logDescriptionGroupBox";
            this.logDescriptionGroupBox.Size = new System.Drawing.Size(330, 165);
            this.logDescriptionGroupBox.TabIndex = 1;
            this.logDescriptionGroupBox.TabStop = false;
            this.logDescriptionGroupBox.Text = "Log";
            // 
            // logDescTableLayout
            // 
            this.logDescTableLayout.ColumnCount = 3;
            this.logDescTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 102F));
            this.logDescTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.logDescTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.logDescTableLayout.Controls.Add(this.logMaxSizeLabel, 0, 0);
            this.logDescTableLayout.Controls.Add(this.logSampleLabel, 0, 1);
            this.logDescTableLayout.Controls.Add(this.logSampleNumericUpDown, 1, 1);
            this.logDescTableLayout.Controls.Add(this.logRecordTimeLabel, 0, 2);
            this.logDescTableLayout.Controls.Add(this.logRecordTimeValueLabel, 1, 2);
            this.logDescTableLayout.Controls.Add(this.logEnableCheckBox, 1, 3);
            this.logDescTableLayout.Controls.Add(this.logFileSizeLabel, 0, 4);
            this.logDescTableLayout.Controls.Add(this.logMaxSizeNumericUpDown, 1, 0);
            this.logDescTableLayout.Controls.Add(this.kbLabel, 2, 0);
            this.logDescTableLayout.Controls.Add(this.msLabel, 2, 1);
            this.logDescTableLayout.Controls.Add(this.logFileSizeProgressBar, 1, 4);
            this.logDescTableLayout.Controls.Add(this.logPercentageLabel, 2, 4);
            this.logDescTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logDescTableLayout.Location = new System.Drawing.Point(3, 16);
            this.logDescTableLayout.Name = "logDescTableLayout";
            this.logDescTableLayout.RowCount = 6;
            this.logDescTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.logDescTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.logDescTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.logDescTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.logDescTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.logDescTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.logDescTableLayout.Size = new System.Drawing.Size(324, 146);
            this.logDescTableLayout.TabIndex = 0;
            // 
            // logMaxSizeLabel
            // 
            this.logMaxSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logMaxSizeLabel.AutoSize = true;
            this.logMaxSizeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logMaxSizeLabel.Location = new System.Drawing.Point(5, 5);
            this.logMaxSizeLabel.Margin = new System.Windows.Forms.Padding(5);
            this.logMaxSizeLabel.Name = "logMaxSizeLabel";
            this.logMaxSizeLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.logMaxSizeLabel.Size = new System.Drawing.Size(92, 20);
            this.logMaxSizeLabel.TabIndex = 0;
            this.logMaxSizeLabel.Text = "Max size";
            this.logMaxSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // logSampleLabel
            // 
            this.logSampleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logSampleLabel.AutoSize = true;
            this.logSampleLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logSampleLabel.Location = new System.Drawing.Point(5, 35);
            this.logSampleLabel.Margin = new System.Windows.Forms.Padding(5);
            this.logSampleLabel.Name = "logSampleLabel";
            this.logSampleLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.logSampleLabel.Size = new System.Drawing.Size(92, 20);
            this.logSampleLabel.TabIndex = 1;
            this.logSampleLabel.Text = "Sample";
            this.logSampleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // logSampleNumericUpDown
            // 
            this.logSampleNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.logSampleNumericUpDown.Location = new System.Drawing.Point(107, 35);
            this.logSampleNumericUpDown.Margin = new System.Windows.Forms.Padding(5);
            this.logSampleNumericUpDown.Maximum = new decimal(new int[] {
            1215752191,
            23,
            0,
            0});
            this.logSampleNumericUpDown.Name = "logSampleNumericUpDown";
            this.logSampleNumericUpDown.Size = new System.Drawing.Size(167, 20);
            this.logSampleNumericUpDown.TabIndex = 3;
            this.logSampleNumericUpDown.Click += new System.EventHandler(this.OnValueChange);
            // 
            // logRecordTimeLabel
            // 
            this.logRecordTimeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logRecordTimeLabel.AutoSize = true;
            this.logRecordTimeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logRecordTimeLabel.Location = new System.Drawing.Point(5, 65);
            this.logRecordTimeLabel.Margin = new System.Windows.Forms.Padding(5);
            this.logRecordTimeLabel.Name = "logRecordTimeLabel";
            this.logRecordTimeLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.logRecordTimeLabel.Size = new System.Drawing.Size(92, 15);
            this.logRecordTimeLabel.TabIndex = 4;
            this.logRecordTimeLabel.Text = "Record time";
            this.logRecordTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // logRecordTimeValueLabel
            // 
            this.logRecordTimeValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.logRecordTimeValueLabel.AutoSize = true;
            this.logRecordTimeValueLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logRecordTimeValueLabel.Location = new System.Drawing.Point(107, 66);
            this.logRecordTimeValueLabel.Margin = new System.Windows.Forms.Padding(5);
            this.logRecordTimeValueLabel.Name = "logRecordTimeValueLabel";
            this.logRecordTimeValueLabel.Size = new System.Drawing.Size(167, 13);
            this.logRecordTimeValueLabel.TabIndex = 5;
            this.logRecordTimeValueLabel.Text = "0";
            // 
            // logEnableCheckBox
            // 
            this.logEnableCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logEnableCheckBox.AutoSize = true;
            this.logEnableCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logEnableCheckBox.Location = new System.Drawing.Point(107, 90);
            this.logEnableCheckBox.Margin = new System.Windows.Forms.Padding(5);
            this.logEnableCheckBox.Name = "logEnableCheckBox";
            this.logEnableCheckBox.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.logEnableCheckBox.Size = new System.Drawing.Size(167, 20);
            this.logEnableCheckBox.TabIndex = 6;
            this.logEnableCheckBox.Text = global::Veltebex.PIDControl.Plugin.Properties.Resources.LogEnableCheckBox_Text;
            this.logEnableCheckBox.UseVisualStyleBackColor = true;
            this.logEnableCheckBox.Click += new System.EventHandler(this.logEnableCheckBox_Click);
            // 
            // logFileSizeLabel
            // 
            this.logFileSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logFileSizeLabel.AutoSize = true;
            this.logFileSizeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logFileSizeLabel.Location = new System.Drawing.Point(5, 120);
            this.logFileSizeLabel.Margin = new System.Windows.Forms.Padding(5);
            this.logFileSizeLabel.Name = "logFileSizeLabel";
            this.logFileSizeLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.logFileSizeLabel.Size = new System.Drawing.Size(92, 20);
            this.logFileSizeLabel.TabIndex = 7;
            this.logFileSizeLabel.Text = "File size";
            this.logFileSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // logMaxSizeNumericUpDown
            // 
            this.logMaxSizeNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.logMaxSizeNumericUpDown.Location = new System.Drawing.Point(107, 5);
            this.logMaxSizeNumericUpDown.Margin = new System.Windows.Forms.Padding(5);
            this.logMaxSizeNumericUpDown.Maximum = new decimal(new int[] {
            1215752191,
            23,
            0,
            0});
            this.logMaxSizeNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.logMaxSizeNumericUpDown.Name = "logMaxSizeNumericUpDown";
            this.logMaxSizeNumericUpDown.Size = new System.Drawing.Size(167, 20);
            this.logMaxSizeNumericUpDown.TabIndex = 9;
            this.logMaxSizeNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.logMaxSizeNumericUpDown.Click += new System.EventHandler(this.OnValueChange);
            // 
            // kbLabel
            // 
            this.kbLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kbLabel.AutoSize = true;
            this.kbLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.kbLabel.Location = new System.Drawing.Point(284, 5);
            this.kbLabel.Margin = new System.Windows.Forms.Padding(5);
            this.kbLabel.Name = "kbLabel";
            this.kbLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.kbLabel.Size = new System.Drawing.Size(35, 20);
            this.kbLabel.TabIndex = 11;
            this.kbLabel.Text = "Kb";
            this.kbLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // msLabel
            // 
            this.msLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.msLabel.AutoSize = true;
            this.msLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.msLabel.Location = new System.Drawing.Point(284, 35);
            this.msLabel.Margin = new System.Windows.Forms.Padding(5);
            this.msLabel.Name = "msLabel";
            this.msLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.msLabel.Size = new System.Drawing.Size(35, 20);
            this.msLabel.TabIndex = 12;
            this.msLabel.Text = "ms";
            this.msLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // logFileSizeProgressBar
            // 
            this.logFileSizeProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.logFileSizeProgressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logFileSizeProgressBar.Location = new System.Drawing.Point(107, 120);
            this.logFileSizeProgressBar.Margin = new System.Windows.Forms.Padding(5);
            this.logFileSizeProgressBar.Name = "logFileSizeProgressBar";
            this.logFileSizeProgressBar.Size = new System.Drawing.Size(167, 20);
            this.logFileSizeProgressBar.TabIndex = 8;
            // 
            // logPercentageLabel
            // 
            this.logPercentageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logPercentageLabel.AutoSize = true;
            this.logPercentageLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.logPercentageLabel.Location = new System.Drawing.Point(284, 120);
            this.logPercentageLabel.Margin = new System.Windows.Forms.Padding(5);
            this.logPercentageLabel.Name = "logPercentageLabel";
            this.logPercentageLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.logPercentageLabel.Size = new System.Drawing.Size(35, 20);
            this.logPercentageLabel.TabIndex = 10;
            this.logPercentageLabel.Text = "0%";
            this.logPercentageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = global::Veltebex.PIDControl.Plugin.Properties.Resources.Name_Text;
            this.nameDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // sampleDataGridViewTextBoxColumn
            // 
            this.sampleDataGridViewTextBoxColumn.DataPropertyName = "Sample";
            this.sampleDataGridViewTextBoxColumn.HeaderText = global::Veltebex.PIDControl.Plugin.Properties.Resources.Sample_Text;
            this.sampleDataGridViewTextBoxColumn.MinimumWidth = 30;
            this.sampleDataGridViewTextBoxColumn.Name = "sampleDataGridViewTextBoxColumn";
            this.sampleDataGridViewTextBoxColumn.ReadOnly = true;
            this.sampleDataGridViewTextBoxColumn.Width = 70;
            // 
            // statusDataGridViewTextBoxColumn
            // 
            this.statusDataGridViewTextBoxColumn.DataPropertyName = "Status";
            this.statusDataGridViewTextBoxColumn.HeaderText = global::Veltebex.PIDControl.Plugin.Properties.Resources.Status_Text;
            this.statusDataGridViewTextBoxColumn.MinimumWidth = 30;
            this.statusDataGridViewTextBoxColumn.Name = "statusDataGridViewTextBoxColumn";
            this.statusDataGridViewTextBoxColumn.ReadOnly = true;
            this.statusDataGridViewTextBoxColumn.Width = 60;
            // 
            // PIDLogObjectBindingSource
            // 
            this.PIDLogObjectBindingSource.DataSource = typeof(PIDLogObject);
            // 
            // PIDLogViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "PIDLogViewControl";
            this.Size = new System.Drawing.Size(330, 390);
            this.Load += new System.EventHandler(this.PIDLogViewControl_Load);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logPIDControllersDataGrid)).EndInit();
            this.buttonsFlowLayout.ResumeLayout(false);
            this.buttonsFlowLayout.PerformLayout();
            this.logDescriptionGroupBox.ResumeLayout(false);
            this.logDescTableLayout.ResumeLayout(false);
            this.logDescTableLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logSampleNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logMaxSizeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIDLogObjectBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel buttonsFlowLayout;
        private System.Windows.Forms.Button logStartButton;
        private System.Windows.Forms.Button logDeleteButton;
        private System.Windows.Forms.GroupBox logDescriptionGroupBox;
        private System.Windows.Forms.TableLayoutPanel logDescTableLayout;
        private System.Windows.Forms.Label logMaxSizeLabel;
        private System.Windows.Forms.Label logSampleLabel;
        private System.Windows.Forms.NumericUpDown logSampleNumericUpDown;
        private System.Windows.Forms.DataGridView logPIDControllersDataGrid;
        private System.Windows.Forms.Label logRecordTimeLabel;
        private System.Windows.Forms.Label logRecordTimeValueLabel;
        private System.Windows.Forms.CheckBox logEnableCheckBox;
        private System.Windows.Forms.Label logFileSizeLabel;
        private System.Windows.Forms.Button logReadButton;
        private System.Windows.Forms.Button logSaveButton;
        private System.Windows.Forms.NumericUpDown logMaxSizeNumericUpDown;
        private System.Windows.Forms.BindingSource PIDLogObjectBindingSource;
        private System.Windows.Forms.Label logPercentageLabel;
        private System.Windows.Forms.ProgressBar logFileSizeProgressBar;
        private System.Windows.Forms.Label kbLabel;
        private System.Windows.Forms.Label msLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sampleDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn statusDataGridViewTextBoxColumn;
    }
}
