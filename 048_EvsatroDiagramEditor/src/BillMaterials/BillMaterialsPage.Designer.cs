namespace Evsatro.DiagramEditor.BillMaterials
{
    partial class BillMaterialsPage
    {
        /// <summary> 
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.FlowLayoutPanel optionFlowLayoutPanel;
        private System.Windows.Forms.CheckBox cbBlindModules;
        private System.Windows.Forms.CheckBox cbRedundant;
        private System.Windows.Forms.FlowLayoutPanel buttonLayout;
        private System.Windows.Forms.CheckBox cbUseSingleModeTransceiver;

        /// <summary> 
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Código gerado pelo Windows Form Designer

        /// <summary> 
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BillMaterialsPage));
            this.grid = new System.Windows.Forms.DataGridView();
            this.optionFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cbBlindModules = new System.Windows.Forms.CheckBox();
            this.cbRedundant = new System.Windows.Forms.CheckBox();
            this.cbUseSingleModeTransceiver = new System.Windows.Forms.CheckBox();
            this.buttonLayout = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.optionFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.grid, "grid");
            this.grid.BackgroundColor = System.Drawing.SystemColors.ControlDark;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.grid.RowHeadersVisible = false;
            // 
            // optionFlowLayoutPanel
            // 
            resources.ApplyResources(this.optionFlowLayoutPanel, "optionFlowLayoutPanel");
            this.optionFlowLayoutPanel.Controls.Add(this.cbBlindModules);
            this.optionFlowLayoutPanel.Controls.Add(this.cbRedundant);
            this.optionFlowLayoutPanel.Controls.Add(this.cbUseSingleModeTransceiver);
            this.optionFlowLayoutPanel.Name = "optionFlowLayoutPanel";
            // 
            // cbBlindModules
            // 
            resources.ApplyResources(this.cbBlindModules, "cbBlindModules");
            this.cbBlindModules.Name = "cbBlindModules";
            this.cbBlindModules.UseVisualStyleBackColor = true;
            this.cbBlindModules.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // cbRedundant
            // 
            resources.ApplyResources(this.cbRedundant, "cbRedundant");
            this.cbRedundant.Name = "cbRedundant";
            this.cbRedundant.UseVisualStyleBackColor = true;
            this.cbRedundant.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // cbUseSingleModeTransceiver
            // 
            resources.ApplyResources(this.cbUseSingleModeTransceiver, "cbUseSingleModeTransceiver");
            this.cbUseSingleModeTransceiver.Name = "cbUseSingleModeTransceiver";
            this.cbUseSingleModeTransceiver.UseVisualStyleBackColor = true;
            this.cbUseSingleModeTransceiver.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // buttonLayout
            // 
            resources.ApplyResources(this.buttonLayout, "buttonLayout");
            this.buttonLayout.Name = "buttonLayout";
            // 
            // BillMaterialsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optionFlowLayoutPanel);
            this.Controls.Add(this.buttonLayout);
            this.Controls.Add(this.grid);
            this.Name = "BillMaterialsPage";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.optionFlowLayoutPanel.ResumeLayout(false);
            this.optionFlowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
