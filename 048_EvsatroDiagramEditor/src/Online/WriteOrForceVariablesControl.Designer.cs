namespace Evsatro.DiagramEditor.Online
{
    partial class WriteOrForceVariablesControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WriteOrForceVariablesControl));
            this.MainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.PreparedVarDataGridView = new System.Windows.Forms.DataGridView();
            this.DataSet = new System.Data.DataSet();
            this.MainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PreparedVarDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSet)).BeginInit();
            this.SuspendLayout();
            // 
            // MainLayout
            // 
            resources.ApplyResources(this.MainLayout, "MainLayout");
            this.MainLayout.Controls.Add(this.MessageLabel, 0, 0);
            this.MainLayout.Controls.Add(this.PreparedVarDataGridView, 0, 1);
            this.MainLayout.Name = "MainLayout";
            // 
            // MessageLabel
            // 
            resources.ApplyResources(this.MessageLabel, "MessageLabel");
            this.MessageLabel.Name = "MessageLabel";
            // 
            // PreparedVarDataGridView
            // 
            this.PreparedVarDataGridView.AllowUserToAddRows = false;
            this.PreparedVarDataGridView.AllowUserToDeleteRows = false;
            this.PreparedVarDataGridView.AllowUserToResizeRows = false;
            this.PreparedVarDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PreparedVarDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.PreparedVarDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.PreparedVarDataGridView, "PreparedVarDataGridView");
            this.PreparedVarDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.PreparedVarDataGridView.Name = "PreparedVarDataGridView";
            this.PreparedVarDataGridView.ReadOnly = true;
            this.PreparedVarDataGridView.RowHeadersVisible = false;
            // 
            // DataSet
            // 
            this.DataSet.DataSetName = "DataSet";
            // 
            // WriteOrForceVariablesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainLayout);
            this.Name = "WriteOrForceVariablesControl";
            this.Load += new System.EventHandler(this.OnWriteOrForceVariablesControlLoad);
            this.MainLayout.ResumeLayout(false);
            this.MainLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PreparedVarDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel MainLayout;
        private System.Windows.Forms.Label MessageLabel;
        private System.Windows.Forms.DataGridView PreparedVarDataGridView;
        private System.Data.DataSet DataSet;
    }
}
