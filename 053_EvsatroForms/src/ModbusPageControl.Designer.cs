namespace Evsatro.Forms
{
    partial class ModbusPageControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusPageControl));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelDisableMappingRange = new System.Windows.Forms.Label();
            this.labelDisableMappings = new System.Windows.Forms.Label();
            this.labelTcpPort = new System.Windows.Forms.Label();
            this.tcpPort = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.labelStartAddressRange = new System.Windows.Forms.Label();
            this.protocol = new System.Windows.Forms.GroupBox();
            this.modBusRadio2 = new System.Windows.Forms.RadioButton();
            this.modBusRadio1 = new System.Windows.Forms.RadioButton();
            this.advancedButton = new System.Windows.Forms.Button();
            this.labelSize = new System.Windows.Forms.Label();
            this.disableMappings = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.nudSize = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.labelStartAddress = new System.Windows.Forms.Label();
            this.startAddress = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.mappingGrid = new Evsatro.Forms.Grids.MappingGrid();
            this.deviceMappingGrid = new Evsatro.Forms.Grids.MappingGrid();
            this.serverSettings = new System.Windows.Forms.GroupBox();
            this.serverMappings = new System.Windows.Forms.GroupBox();
            this.deviceMappings = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPort)).BeginInit();
            this.protocol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.disableMappings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startAddress)).BeginInit();
            this.serverSettings.SuspendLayout();
            this.serverMappings.SuspendLayout();
            this.deviceMappings.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.labelDisableMappingRange, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.labelDisableMappings, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.labelTcpPort, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.tcpPort, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelStartAddressRange, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.protocol, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.advancedButton, 3, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelSize, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.disableMappings, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.nudSize, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelStartAddress, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.startAddress, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // labelDisableMappingRange
            // 
            resources.ApplyResources(this.labelDisableMappingRange, "labelDisableMappingRange");
            this.labelDisableMappingRange.Name = "labelDisableMappingRange";
            // 
            // labelDisableMappings
            // 
            resources.ApplyResources(this.labelDisableMappings, "labelDisableMappings");
            this.labelDisableMappings.Name = "labelDisableMappings";
            // 
            // labelTcpPort
            // 
            resources.ApplyResources(this.labelTcpPort, "labelTcpPort");
            this.labelTcpPort.Name = "labelTcpPort";
            // 
            // tcpPort
            // 
            resources.ApplyResources(this.tcpPort, "tcpPort");
            this.tcpPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.tcpPort.Name = "tcpPort";
            this.tcpPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelStartAddressRange
            // 
            resources.ApplyResources(this.labelStartAddressRange, "labelStartAddressRange");
            this.labelStartAddressRange.Name = "labelStartAddressRange";
            // 
            // protocol
            // 
            resources.ApplyResources(this.protocol, "protocol");
            this.protocol.Controls.Add(this.modBusRadio2);
            this.protocol.Controls.Add(this.modBusRadio1);
            this.protocol.Name = "protocol";
            this.tableLayoutPanel2.SetRowSpan(this.protocol, 4);
            this.protocol.TabStop = false;
            // 
            // modBusRadio2
            // 
            resources.ApplyResources(this.modBusRadio2, "modBusRadio2");
            this.modBusRadio2.Name = "modBusRadio2";
            this.modBusRadio2.TabStop = true;
            this.modBusRadio2.Tag = "FALSE";
            this.modBusRadio2.UseVisualStyleBackColor = true;
            // 
            // modBusRadio1
            // 
            resources.ApplyResources(this.modBusRadio1, "modBusRadio1");
            this.modBusRadio1.Checked = true;
            this.modBusRadio1.Name = "modBusRadio1";
            this.modBusRadio1.TabStop = true;
            this.modBusRadio1.Tag = "TRUE";
            this.modBusRadio1.UseVisualStyleBackColor = true;
            // 
            // advancedButton
            // 
            resources.ApplyResources(this.advancedButton, "advancedButton");
            this.advancedButton.Name = "advancedButton";
            this.advancedButton.UseVisualStyleBackColor = true;
            this.advancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // labelSize
            // 
            resources.ApplyResources(this.labelSize, "labelSize");
            this.labelSize.Name = "labelSize";
            // 
            // disableMappings
            // 
            resources.ApplyResources(this.disableMappings, "disableMappings");
            this.disableMappings.Maximum = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.disableMappings.Name = "disableMappings";
            // 
            // nudSize
            // 
            resources.ApplyResources(this.nudSize, "nudSize");
            this.nudSize.Name = "nudSize";
            this.nudSize.ReadOnly = true;
            // 
            // labelStartAddress
            // 
            resources.ApplyResources(this.labelStartAddress, "labelStartAddress");
            this.labelStartAddress.Name = "labelStartAddress";
            // 
            // startAddress
            // 
            resources.ApplyResources(this.startAddress, "startAddress");
            this.startAddress.Maximum = new decimal(new int[] {
            1023,
            0,
            0,
            0});
            this.startAddress.Name = "startAddress";
            // 
            // mappingGrid
            // 
            this.mappingGrid.AlwaysAllowAdd = false;
            this.mappingGrid.AlwaysAllowAddMaximum = 0;
            resources.ApplyResources(this.mappingGrid, "mappingGrid");
            this.mappingGrid.Name = "mappingGrid";
            this.mappingGrid.ParentObjectId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.mappingGrid.ProjectHandle = 0;
            // 
            // deviceMappingGrid
            // 
            this.deviceMappingGrid.AlwaysAllowAdd = false;
            this.deviceMappingGrid.AlwaysAllowAddMaximum = 0;
            resources.ApplyResources(this.deviceMappingGrid, "deviceMappingGrid");
            this.deviceMappingGrid.Name = "deviceMappingGrid";
            this.deviceMappingGrid.ParentObjectId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.deviceMappingGrid.ProjectHandle = 0;
            // 
            // serverSettings
            // 
            this.serverSettings.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.serverSettings, "serverSettings");
            this.serverSettings.Name = "serverSettings";
            this.serverSettings.TabStop = false;
            // 
            // serverMappings
            // 
            this.serverMappings.Controls.Add(this.mappingGrid);
            resources.ApplyResources(this.serverMappings, "serverMappings");
            this.serverMappings.Name = "serverMappings";
            this.serverMappings.TabStop = false;
            // 
            // deviceMappings
            // 
            this.deviceMappings.Controls.Add(this.deviceMappingGrid);
            resources.ApplyResources(this.deviceMappings, "deviceMappings");
            this.deviceMappings.MinimumSize = new System.Drawing.Size(0, 150);
            this.deviceMappings.Name = "deviceMappings";
            this.deviceMappings.TabStop = false;
            // 
            // ModbusPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.deviceMappings);
            this.Controls.Add(this.serverMappings);
            this.Controls.Add(this.serverSettings);
            this.Name = "ModbusPageControl";
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPort)).EndInit();
            this.protocol.ResumeLayout(false);
            this.protocol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.disableMappings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startAddress)).EndInit();
            this.serverSettings.ResumeLayout(false);
            this.serverMappings.ResumeLayout(false);
            this.deviceMappings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label labelDisableMappingRange;
        private Evsatro.Forms.Controls.NumericUpDownExtended disableMappings;
        private System.Windows.Forms.Label labelDisableMappings;
        private System.Windows.Forms.Label labelTcpPort;
        private Evsatro.Forms.Controls.NumericUpDownExtended tcpPort;
        private System.Windows.Forms.Label labelStartAddress;
        private Evsatro.Forms.Controls.NumericUpDownExtended startAddress;
        private System.Windows.Forms.Label labelStartAddressRange;
        private System.Windows.Forms.GroupBox protocol;
        private System.Windows.Forms.RadioButton modBusRadio2;
        private System.Windows.Forms.RadioButton modBusRadio1;
        private System.Windows.Forms.Button advancedButton;
        private Evsatro.Forms.Grids.MappingGrid mappingGrid;
        private Evsatro.Forms.Grids.MappingGrid deviceMappingGrid;
        private System.Windows.Forms.Label labelSize;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudSize;
        private System.Windows.Forms.GroupBox serverSettings;
        private System.Windows.Forms.GroupBox serverMappings;
        private System.Windows.Forms.GroupBox deviceMappings;
    }
}
