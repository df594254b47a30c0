namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    partial class MappingsPageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappingsPageControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.mappingDigitalInputsMappingGB = new _3S.ElreVia.Controls.Controls.ExpandableGroupBox();
            this.deviceDataGrid1 = new CodeBase.Grid.DeviceDataGrid();
            this.mappingDigitalOutputsMappingGB = new _3S.ElreVia.Controls.Controls.ExpandableGroupBox();
            this.deviceDataGrid2 = new CodeBase.Grid.DeviceDataGrid();
            this.mappingAnalogInputsGB = new _3S.ElreVia.Controls.Controls.ExpandableGroupBox();
            this.deviceDataGrid3 = new CodeBase.Grid.DeviceDataGrid();
            this.mappingAnalogOutputsGB = new _3S.ElreVia.Controls.Controls.ExpandableGroupBox();
            this.deviceDataGrid4 = new CodeBase.Grid.DeviceDataGrid();
            this.mappingRTDInputsGB = new _3S.ElreVia.Controls.Controls.ExpandableGroupBox();
            this.deviceDataGrid5 = new CodeBase.Grid.DeviceDataGrid();
            this.mainLayout.SuspendLayout();
            this.mappingDigitalInputsMappingGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid1)).BeginInit();
            this.mappingDigitalOutputsMappingGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid2)).BeginInit();
            this.mappingAnalogInputsGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid3)).BeginInit();
            this.mappingAnalogOutputsGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid4)).BeginInit();
            this.mappingRTDInputsGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid5)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.mappingDigitalInputsMappingGB, 0, 0);
            this.mainLayout.Controls.Add(this.mappingDigitalOutputsMappingGB, 0, 1);
            this.mainLayout.Controls.Add(this.mappingAnalogInputsGB, 0, 2);
            this.mainLayout.Controls.Add(this.mappingAnalogOutputsGB, 0, 3);
            this.mainLayout.Controls.Add(this.mappingRTDInputsGB, 0, 4);
            this.mainLayout.Name = "mainLayout";
            // 
            // mappingDigitalInputsMappingGB
            // 
            resources.ApplyResources(this.mappingDigitalInputsMappingGB, "mappingDigitalInputsMappingGB");
            this.mappingDigitalInputsMappingGB.BackColor = System.Drawing.Color.Transparent;
            this.mappingDigitalInputsMappingGB.Collapsed = true;
            this.mappingDigitalInputsMappingGB.Collapsible = true;
            this.mappingDigitalInputsMappingGB.Controls.Add(this.deviceDataGrid1);
            this.mappingDigitalInputsMappingGB.ExpandedHeight = 392;
            this.mappingDigitalInputsMappingGB.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mappingDigitalInputsMappingGB.HeaderTooltip = null;
            this.mappingDigitalInputsMappingGB.Name = "mappingDigitalInputsMappingGB";
            // 
            // deviceDataGrid1
            // 
            this.deviceDataGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid1, "deviceDataGrid1");
            this.deviceDataGrid1.Name = "deviceDataGrid1";
            this.deviceDataGrid1.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DeviceDataGrid1_CellBeginEdit);
            this.deviceDataGrid1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.DeviceDataGrid1_CellValidating);
            // 
            // mappingDigitalOutputsMappingGB
            // 
            resources.ApplyResources(this.mappingDigitalOutputsMappingGB, "mappingDigitalOutputsMappingGB");
            this.mappingDigitalOutputsMappingGB.BackColor = System.Drawing.Color.Transparent;
            this.mappingDigitalOutputsMappingGB.Collapsed = true;
            this.mappingDigitalOutputsMappingGB.Collapsible = true;
            this.mappingDigitalOutputsMappingGB.Controls.Add(this.deviceDataGrid2);
            this.mappingDigitalOutputsMappingGB.ExpandedHeight = 392;
            this.mappingDigitalOutputsMappingGB.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mappingDigitalOutputsMappingGB.HeaderTooltip = null;
            this.mappingDigitalOutputsMappingGB.Name = "mappingDigitalOutputsMappingGB";
            // 
            // deviceDataGrid2
            // 
            this.deviceDataGrid2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid2, "deviceDataGrid2");
            this.deviceDataGrid2.Name = "deviceDataGrid2";
            this.deviceDataGrid2.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DeviceDataGrid2_CellBeginEdit);
            this.deviceDataGrid2.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.DeviceDataGrid2_CellValidating);
            // 
            // mappingAnalogInputsGB
            // 
            resources.ApplyResources(this.mappingAnalogInputsGB, "mappingAnalogInputsGB");
            this.mappingAnalogInputsGB.BackColor = System.Drawing.Color.Transparent;
            this.mappingAnalogInputsGB.Collapsed = true;
            this.mappingAnalogInputsGB.Collapsible = true;
            this.mappingAnalogInputsGB.Controls.Add(this.deviceDataGrid3);
            this.mappingAnalogInputsGB.ExpandedHeight = 150;
            this.mappingAnalogInputsGB.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mappingAnalogInputsGB.HeaderTooltip = null;
            this.mappingAnalogInputsGB.Name = "mappingAnalogInputsGB";
            // 
            // deviceDataGrid3
            // 
            this.deviceDataGrid3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid3, "deviceDataGrid3");
            this.deviceDataGrid3.Name = "deviceDataGrid3";
            this.deviceDataGrid3.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DeviceDataGrid3_CellBeginEdit);
            this.deviceDataGrid3.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.DeviceDataGrid3_CellValidating);
            // 
            // mappingAnalogOutputsGB
            // 
            resources.ApplyResources(this.mappingAnalogOutputsGB, "mappingAnalogOutputsGB");
            this.mappingAnalogOutputsGB.BackColor = System.Drawing.Color.Transparent;
            this.mappingAnalogOutputsGB.Collapsed = true;
            this.mappingAnalogOutputsGB.Collapsible = true;
            this.mappingAnalogOutputsGB.Controls.Add(this.deviceDataGrid4);
            this.mappingAnalogOutputsGB.ExpandedHeight = 128;
            this.mappingAnalogOutputsGB.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mappingAnalogOutputsGB.HeaderTooltip = null;
            this.mappingAnalogOutputsGB.Name = "mappingAnalogOutputsGB";
            // 
            // deviceDataGrid4
            // 
            this.deviceDataGrid4.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid4, "deviceDataGrid4");
            this.deviceDataGrid4.Name = "deviceDataGrid4";
            this.deviceDataGrid4.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DeviceDataGrid4_CellBeginEdit);
            this.deviceDataGrid4.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.DeviceDataGrid4_CellValidating);
            // 
            // mappingRTDInputsGB
            // 
            resources.ApplyResources(this.mappingRTDInputsGB, "mappingRTDInputsGB");
            this.mappingRTDInputsGB.BackColor = System.Drawing.Color.Transparent;
            this.mappingRTDInputsGB.Collapsed = true;
            this.mappingRTDInputsGB.Collapsible = true;
            this.mappingRTDInputsGB.Controls.Add(this.deviceDataGrid5);
            this.mappingRTDInputsGB.ExpandedHeight = 84;
            this.mappingRTDInputsGB.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mappingRTDInputsGB.HeaderTooltip = null;
            this.mappingRTDInputsGB.Name = "mappingRTDInputsGB";
            // 
            // deviceDataGrid5
            // 
            this.deviceDataGrid5.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.deviceDataGrid5, "deviceDataGrid5");
            this.deviceDataGrid5.Name = "deviceDataGrid5";
            this.deviceDataGrid5.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DeviceDataGrid5_CellBeginEdit);
            this.deviceDataGrid5.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.DeviceDataGrid5_CellValidating);
            // 
            // MappingsPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "MappingsPageControl";
            this.mainLayout.ResumeLayout(false);
            this.mappingDigitalInputsMappingGB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid1)).EndInit();
            this.mappingDigitalOutputsMappingGB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid2)).EndInit();
            this.mappingAnalogInputsGB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid3)).EndInit();
            this.mappingAnalogOutputsGB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid4)).EndInit();
            this.mappingRTDInputsGB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid5)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private _3S.ElreVia.Controls.Controls.ExpandableGroupBox mappingDigitalInputsMappingGB;
        private _3S.ElreVia.Controls.Controls.ExpandableGroupBox mappingDigitalOutputsMappingGB;
        private _3S.ElreVia.Controls.Controls.ExpandableGroupBox mappingAnalogInputsGB;
        private _3S.ElreVia.Controls.Controls.ExpandableGroupBox mappingAnalogOutputsGB;
        private _3S.ElreVia.Controls.Controls.ExpandableGroupBox mappingRTDInputsGB;
        private CodeBase.Grid.DeviceDataGrid deviceDataGrid1;
        private CodeBase.Grid.DeviceDataGrid deviceDataGrid2;
        private CodeBase.Grid.DeviceDataGrid deviceDataGrid3;
        private CodeBase.Grid.DeviceDataGrid deviceDataGrid4;
        private CodeBase.Grid.DeviceDataGrid deviceDataGrid5;
    }
}
