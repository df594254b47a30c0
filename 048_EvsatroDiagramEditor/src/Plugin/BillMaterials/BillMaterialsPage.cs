/*
 * A WinForms page that lists the bill of materials in a read-only grid and offers two check boxes
 * for the blind-module and redundant options. Any object added, modified or removed in the object
 * manager only sets a dirty flag; the next Application.Idle rebuilds the grid once from the
 * editor's BillMaterials rows, so a burst of changes costs a single rebuild. The editor's Reloaded
 * event rebuilds the grid right away and copies both stored flags into the check boxes. Check box
 * edits are written back to a writable bill of materials object. Every subscription made in the
 * constructor is undone when the page is disposed.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.Custom;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.BillMaterials
{
    public class BillMaterialsPage : UserControl, IHasAssociatedOnlineHelpTopic
    {
        public BillMaterialsPage(BillMaterialEditor editor)
        {
            if (editor == null) { throw new ArgumentNullException("editor"); }

            InitializeComponent();

            _editor = editor;

            // The idle handler works together with _needUpdate, and the Disposed handler below
            // removes it again.
            Application.Idle += new EventHandler(this.OnApplicationIdle);
            DataGridViewTextBoxColumn columnDevice = new DataGridViewTextBoxColumn();
            columnDevice.Name = Strings.BillMaterials_ColumnDevice;
            columnDevice.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DataGridViewTextBoxColumn columnDescription = new DataGridViewTextBoxColumn();
            columnDescription.Name = Strings.BillMaterials_ColumnDescription;
            columnDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn columnCount = new DataGridViewTextBoxColumn();
            columnCount.Name = Strings.BillMaterials_ColumnCount;
            columnCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            grid.Columns.Add(columnDevice);
            grid.Columns.Add(columnDescription);
            grid.Columns.Add(columnCount);

            // The redundant check box is shown only when the primary project has redundancy
            // configured; with no primary project it keeps the visibility set by the designer
            // resources.
            if (SystemInstances.Engine.Projects.PrimaryProject != null)
            {
                cbRedundant.Visible =
                    RedundancyHelper.GetRedundancyInfo(SystemInstances.Engine.Projects.PrimaryProject.Handle) ==
                    CodeBase.Enuns.RedundancyInfoEnum.RedundancyConfigured;
            }

            _editor.Reloaded += delegate { this.Reload(); };
            SystemInstances.ObjectMgr.ObjectAdded += new ObjectEventHandler(this.OnObjectMgr_ObjectAdded);
            SystemInstances.ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(this.OnObjectMgr_ObjectModified);
            SystemInstances.ObjectMgr.ObjectRemoved += new ObjectRemovedEventHandler(this.OnObjectMgr_ObjectRemoved);

            // The handlers hang on static sources, so without removing them a disposed page would
            // stay referenced and keep reloading; new delegates with the same target and method
            // compare equal, so -= removes the ones added above.
            this.Disposed += delegate
            {
                Application.Idle -= new EventHandler(this.OnApplicationIdle);
                SystemInstances.ObjectMgr.ObjectAdded -= new ObjectEventHandler(this.OnObjectMgr_ObjectAdded);
                SystemInstances.ObjectMgr.ObjectModified -= new ObjectModifiedEventHandler(this.OnObjectMgr_ObjectModified);
                SystemInstances.ObjectMgr.ObjectRemoved -= new ObjectRemovedEventHandler(this.OnObjectMgr_ObjectRemoved);
            };
        }
        
        /// <summary>
        /// Takes the first DiagramEditorWrapper among the frame views and caches it; when none
        /// exists the field stays null and the views are searched again on the next access.
        /// </summary>
        private DiagramEditorWrapper DiagramEditor
        {
            get
            {
                if (_diagramEditor == null)
                {
                    foreach (IView view in SystemInstances.Engine.Frame.GetViews())
                    {
                        _diagramEditor = view as DiagramEditorWrapper;
                        if (_diagramEditor != null)
                            break;
                    }
                }
                return _diagramEditor;
            }
        } private DiagramEditorWrapper _diagramEditor;

        #region IHasAssociatedOnlineHelpTopic Members

        public string GetOnlineHelpKeyword()
        { return null; }

        public string GetOnlineHelpUrl()
        {
            return "Veltebex.BillOfMaterials.chm::/Bill Of Materials/Bill_Of_Materials.htm"; 
        }

        #endregion


        /// <summary>
        /// The added, modified and removed handlers only mark the grid stale; the rebuild waits for
        /// the next idle.
        /// </summary>
        private void OnObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            _needUpdate = true;
        }

        private void OnObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            _needUpdate = true;
        }

        private void OnObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            _needUpdate = true;
        }

        private BillMaterialEditor _editor;
        private bool _needUpdate;

        /// <summary>
        /// The flag is cleared even when ReloadBillOfMaterials returned early, so a skipped rebuild
        /// waits for the next object change.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            if (_needUpdate)
            {
                ReloadBillOfMaterials();
                _needUpdate = false;
            }
        }

        private bool _isReloading;

        private void Reload()
        {
            try
            {
                // Setting Checked below raises CheckedChanged; the flag makes
                // CheckBox_CheckedChanged return so stored values are not written straight back.
                _isReloading = true;

                ReloadBillOfMaterials();

                BillMaterialsObject obj = _editor.GetBillMaterialsObject(false);

                // Without permission to read the object it is null and the boxes stay as they are.
                if (obj != null)
                {
                    cbBlindModules.Checked = obj.ShowBlindModules;
                    cbRedundant.Checked = obj.ShowRedundantBillMaterials;
                }
            }
            finally
            {
                _isReloading = false;
            }
        }

        private void ReloadBillOfMaterials()
        {
            // Does nothing once disposed, when no diagram editor view is open, or when the editor
            // has no object yet (empty guid).
            if (IsDisposed || DiagramEditor == null || _editor.ObjectGuid == Guid.Empty)
                return;
            grid.Rows.Clear();
            // The rows are enumerated while the diagram selection is cleared, and the selection is
            // restored afterwards.
            DiagramEditor.DeselectAllObjects();
            foreach (string[] row in _editor.BillMaterials)
            {
                grid.Rows.Add(row);
            }

            DiagramEditor.RestoreSelection();

        }

        /// <summary>
        /// Handles both check boxes. It first reads the object without asking for write access, so
        /// a click that leaves both values equal to the stored ones requests nothing.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_isReloading) 
                return;

            BillMaterialsObject obj = _editor.GetBillMaterialsObject(false);

            // Without permission to read the object it is null and nothing is written.
            if (obj == null)
                return;

            if (obj.ShowBlindModules != cbBlindModules.Checked ||
                obj.ShowRedundantBillMaterials != cbRedundant.Checked)
            {
                // If write access yields no object, the read-only one is kept, and its IsToModify
                // decides what happens next.
                obj = _editor.GetBillMaterialsObject(true) ?? obj;

                if (obj.MetaObject.IsToModify)
                {
                    obj.ShowBlindModules = cbBlindModules.Checked;
                    obj.ShowRedundantBillMaterials = cbRedundant.Checked;
                    return;
                }
                // When the object cannot be modified, the editor is reloaded instead and the
                // object stays unchanged.
                _editor.Reload();
            }
        }

        private System.ComponentModel.IContainer components;
        private DataGridView grid;
        private FlowLayoutPanel optionFlowLayoutPanel;
        private CheckBox cbBlindModules;
        private CheckBox cbRedundant;
        private FlowLayoutPanel buttonLayout;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BillMaterialsPage));
            this.grid = new DataGridView();
            this.optionFlowLayoutPanel = new FlowLayoutPanel();
            this.cbBlindModules = new CheckBox();
            this.cbRedundant = new CheckBox();
            this.buttonLayout = new FlowLayoutPanel();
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
            this.grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.grid.RowHeadersVisible = false;
            // 
            // optionFlowLayoutPanel
            // 
            resources.ApplyResources(this.optionFlowLayoutPanel, "optionFlowLayoutPanel");
            this.optionFlowLayoutPanel.Controls.Add(this.cbBlindModules);
            this.optionFlowLayoutPanel.Controls.Add(this.cbRedundant);
            this.optionFlowLayoutPanel.Name = "optionFlowLayoutPanel";
            // 
            // cbBlindModules
            // 
            resources.ApplyResources(this.cbBlindModules, "cbBlindModules");
            this.cbBlindModules.Name = "cbBlindModules";
            this.cbBlindModules.UseVisualStyleBackColor = true;
            this.cbBlindModules.CheckedChanged += new EventHandler(this.CheckBox_CheckedChanged);
            // 
            // cbRedundant
            // 
            resources.ApplyResources(this.cbRedundant, "cbRedundant");
            this.cbRedundant.Name = "cbRedundant";
            this.cbRedundant.UseVisualStyleBackColor = true;
            this.cbRedundant.CheckedChanged += new EventHandler(this.CheckBox_CheckedChanged);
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

    }
}
