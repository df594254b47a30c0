namespace Evsatro.DiagramEditor.ModulePages.GeneralParameters
{
    partial class GeneralParametersControl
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
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralParametersControl));
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.treeTableView1 = new _3S.ElreVia.Controls.Controls.TreeTableView();
            this.SuspendLayout();
            //
            // columnHeader1
            //
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            //
            // columnHeader2
            //
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            //
            // columnHeader3
            //
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            //
            // columnHeader4
            //
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            //
            // treeTableView1
            //
            resources.ApplyResources(this.treeTableView1, "treeTableView1");
            this.treeTableView1.BackColor = System.Drawing.SystemColors.Window;
            this.treeTableView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.treeTableView1.DoNotShrinkColumnsAutomatically = false;
            this.treeTableView1.ForceFocusOnClick = false;
            this.treeTableView1.GridLines = true;
            this.treeTableView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.treeTableView1.HideSelection = false;
            this.treeTableView1.ImmediateEdit = false;
            this.treeTableView1.Indent = 20;
            this.treeTableView1.KeepColumnWidthsAdjusted = false;
            this.treeTableView1.Model = null;
            this.treeTableView1.MultiSelect = true;
            this.treeTableView1.Name = "treeTableView1";
            this.treeTableView1.OpenEditOnDblClk = true;
            this.treeTableView1.ReadOnly = false;
            this.treeTableView1.Scrollable = true;
            this.treeTableView1.ShowLines = true;
            this.treeTableView1.ShowPlusMinus = true;
            this.treeTableView1.ShowRootLines = true;
            this.treeTableView1.ToggleOnDblClk = false;
            //
            // GeneralParametersControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeTableView1);
            this.Name = "GeneralParametersControl";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private _3S.ElreVia.Controls.Controls.TreeTableView treeTableView1;
    }
}
