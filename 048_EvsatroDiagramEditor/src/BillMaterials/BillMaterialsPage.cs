/*
 * Shows the bill of materials for the active application in a read-only grid, with three option
 * boxes whose states are stored on the editor's bill-materials object. Object-manager add, modify
 * and remove events only set a dirty flag, and the Application.Idle handler rebuilds the grid once
 * when that flag is set, so a burst of changes costs one rebuild. The editor's Reloaded event
 * refills the grid and copies the stored options into the boxes under a guard flag, so
 * CheckedChanged does not write them back. Handlers on the static Application.Idle event and the
 * object-manager events are removed when the control is disposed.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;
using CodeBase.Enuns;
using CodeObject;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.Core.OnlineHelp;

namespace Evsatro.DiagramEditor.BillMaterials
{
    public partial class BillMaterialsPage : UserControl, IHasAssociatedOnlineHelpTopic
    {
        private BillMaterialEditor _editor;
        /// <summary>
        /// Set by the object-manager events and by option changes, and cleared by the idle handler
        /// after a rebuild.
        /// </summary>
        private bool _needUpdate;
        private DiagramEditorWrapper _diagramEditor;
        /// <summary>
        /// True only while Reload sets the boxes from stored values, so CheckedChanged ignores
        /// those changes made by code.
        /// </summary>
        private bool _isReloading;

        public BillMaterialsPage(BillMaterialEditor editor)
        {
            if (editor == null)
            {
                throw new ArgumentNullException(nameof(editor));
            }

            InitializeComponent();

            _editor = editor;
            Application.Idle += OnApplicationIdle;

            var countColumn = new DataGridViewTextBoxColumn();
            countColumn.Name = Resources.Strings.BillMaterials_ColumnCount;
            countColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            var deviceColumn = new DataGridViewTextBoxColumn();
            deviceColumn.Name = Resources.Strings.BillMaterials_ColumnDevice;
            deviceColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            var descriptionColumn = new DataGridViewTextBoxColumn();
            descriptionColumn.Name = Resources.Strings.BillMaterials_ColumnDescription;
            descriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            grid.Columns.Add(countColumn);
            grid.Columns.Add(deviceColumn);
            grid.Columns.Add(descriptionColumn);

            var fieldBus = Finder.GetActiveApplication();
            var plcDevice = Finder.GetPlcDeviceFrom(fieldBus);

            // The redundancy option is shown only for a PLC reported as redundant, and the
            // single-mode transceiver option also needs the device check on the next line; the
            // blind-modules option needs a bus device on the field bus.
            var isCompatiblePlc = RedundancyHelper.GetRedundancyInfoFrom(plcDevice) == RedundancyInfoEnum.Redundant;
            var isRedundantCpu = Devicer.IsDevice(plcDevice, 4096, "160E A035");
            var isNextoFieldbus = AP.NextoSystem.GetBusDeviceFrom(fieldBus) != null;

            cbRedundant.Visible = isCompatiblePlc;
            cbUseSingleModeTransceiver.Visible = isCompatiblePlc && isRedundantCpu;
            cbBlindModules.Visible = isNextoFieldbus;

            _editor.Reloaded += (s, e) => Reload();

            AP.Deps.ObjectMgr.ObjectAdded += OnObjectMgr_ObjectAdded;
            AP.Deps.ObjectMgr.ObjectModified += OnObjectMgr_ObjectModified;
            AP.Deps.ObjectMgr.ObjectRemoved += OnObjectMgr_ObjectRemoved;

            // Application.Idle is static and would keep this control reachable, so every
            // subscription made above is undone here.
            this.Disposed += (s, e) =>
            {
                Application.Idle -= OnApplicationIdle;

                AP.Deps.ObjectMgr.ObjectAdded -= OnObjectMgr_ObjectAdded;
                AP.Deps.ObjectMgr.ObjectModified -= OnObjectMgr_ObjectModified;
                AP.Deps.ObjectMgr.ObjectRemoved -= OnObjectMgr_ObjectRemoved;
            };
        }

        private DiagramEditorWrapper DiagramEditor
        {
            get
            {
                // Resolved lazily from the frame's views and cached once found; if no view
                // matches, the field stays null and the search runs again on the next access.
                if (_diagramEditor == null)
                {
                    foreach (var item in AP.Deps.Engine.Frame.GetViews())
                    {
                        _diagramEditor = item as DiagramEditorWrapper;

                        if (_diagramEditor != null)
                        {
                            break;
                        }
                    }
                }

                return _diagramEditor;
            }
        }

        #region IHasAssociatedOnlineHelpTopic

        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        /// <summary>
        /// The online help keyword is null, so help is found through this path only.
        /// </summary>
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.BillOfMaterials.chm::/Bill Of Materials/Bill_Of_Materials.htm";
        }

        #endregion

        #region Events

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

        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // Several changes between two idle moments lead to a single rebuild.
            if (_needUpdate)
            {
                ReloadBillOfMaterials();
                _needUpdate = false;
            }
        }

        #endregion

        #region Methods

        private void Reload()
        {
            try
            {
                // The finally block clears the guard even if the rebuild or the read throws, so
                // later option changes are not ignored.
                _isReloading = true;

                ReloadBillOfMaterials();

                var billMaterialsObject = _editor.GetBillMaterialsObject(isToModify: false);

                // Without permission to read the object it is null and the boxes stay as they are.
                if (billMaterialsObject != null)
                {
                    cbBlindModules.Checked = billMaterialsObject.ShowBlindModules;
                    cbRedundant.Checked = billMaterialsObject.ShowRedundantBillMaterials;
                    cbUseSingleModeTransceiver.Checked = billMaterialsObject.ShowSingleModeTransceiver;
                }
            }
            finally
            {
                _isReloading = false;
            }
        }

        private void ReloadBillOfMaterials()
        {
            // Nothing is rebuilt when the control is disposed or the editor has no object yet (an
            // empty Guid).
            if (this.IsDisposed || _editor.ObjectGuid == Guid.Empty)
            {
                return;
            }

            this.grid.Rows.Clear();
            // Selection in the diagram is cleared before the rows are refilled and restored
            // afterwards; the null-conditional calls cover the case where no diagram editor view
            // exists.
            this.DiagramEditor?.DeselectAllObjects();

            // Each string array becomes one row, with its values filling the count, device and
            // description columns in order.
            foreach (string[] materials in _editor.BillMaterials)
            {
                this.grid.Rows.Add(materials);
            }

            this.DiagramEditor?.RestoreSelection();
        }

        #endregion

        #region GUI

        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_isReloading)
            {
                return;
            }

            var billMaterialsObject = _editor.GetBillMaterialsObject(isToModify: false);

            // Without permission to read the object it is null and nothing is written.
            if (billMaterialsObject == null)
            {
                return;
            }

            // Write access is requested only when at least one box differs from the stored value.
            if (billMaterialsObject.ShowBlindModules != cbBlindModules.Checked ||
                billMaterialsObject.ShowRedundantBillMaterials != cbRedundant.Checked ||
                billMaterialsObject.ShowSingleModeTransceiver != cbUseSingleModeTransceiver.Checked)
            {
                // If write access is not granted, the read-only object is kept and the IsToModify
                // check below decides what happens.
                billMaterialsObject = _editor.GetBillMaterialsObject(isToModify: true) ?? billMaterialsObject;

                if (billMaterialsObject.MetaObject.IsToModify)
                {
                    billMaterialsObject.ShowBlindModules = cbBlindModules.Checked;
                    billMaterialsObject.ShowRedundantBillMaterials = cbRedundant.Checked;
                    billMaterialsObject.ShowSingleModeTransceiver = cbUseSingleModeTransceiver.Checked;
                }
                else
                {
                    // When the object cannot be opened for writing, no values are changed and the
                    // editor is reloaded instead.
                    _editor.Reload();//To recreate billMaterialsObject
                }
            }

            // The grid is rebuilt at the next idle moment, even when no value was written.
            _needUpdate = true;
        }

        #endregion
    }
}
