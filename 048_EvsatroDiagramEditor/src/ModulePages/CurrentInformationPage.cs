/*
 * Shows current-consumption information for the rack that holds the module open in a device
 * editor, and rebuilds it whenever the project's objects change. The constructor hooks the object
 * added, modified and removed events, which only raise a dirty flag, and Application.Idle, whose
 * handler calls Reload once per burst of changes and then clears the flag. Reload finds the
 * diagram editor view, resolves the rack from the editor's project handle and object guid, and
 * replaces the panel's contents with a fresh RackInformationControl. Dispose removes every handler
 * the constructor added.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using Evsatro.Resources;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;

namespace Evsatro.DiagramEditor.ModulePages
{
    [_3S.ElreVia.Core.Components.TypeGuid("{5bf14896-a33e-4d36-ac73-dc5c08517d29}")]
    // ReSharper disable once UnusedMember.Global
    public partial class CurrentInformationPage : UserControl, IEditorPage, IEditorPageAppearance
    {
        /// <summary>
        /// Supplies the project handle and object guid that Reload uses to look up the rack.
        /// </summary>
        private readonly IDeviceEditor _deviceEditor;
        private DiagramEditorWrapper _diagramEditor;
        /// <summary>
        /// True at construction, so the first idle after creation builds the page; set again by
        /// each object event and cleared by the idle handler after Reload.
        /// </summary>
        private bool _needUpdate;

        public CurrentInformationPage(IDeviceEditor deviceEditor)
        {
            _deviceEditor = deviceEditor;

            InitializeComponent();

            // Application.Idle is a static event, so this subscription keeps the page referenced
            // and reloading until Dispose removes it.
            Application.Idle += OnApplicationIdle;

            // Add handlers to update when an object is modified
            AP.Deps.ObjectMgr.ObjectAdded += ObjectMgr_ObjectAdded;
            AP.Deps.ObjectMgr.ObjectModified += this.ObjectMgr_ObjectModified;
            AP.Deps.ObjectMgr.ObjectRemoved += this.ObjectMgr_ObjectRemoved;

            _needUpdate = true;
        }

        public Control Control
        {
            get { return this; }
        }

        public System.Drawing.Icon Icon
        {
            get { return null; }
        }

        public string PageName
        {
            get { return Strings.CurrentInformationPage_PageName; }
        }

        public string PageIdentifier
        {
            get { return "NX800Configuration"; }
        }

        /// <summary>
        /// Lazily finds the first frame view that is a DiagramEditorWrapper and caches it; when no
        /// view matches, the field stays null and the search runs again on the next access.
        /// </summary>
        private DiagramEditorWrapper DiagramEditor
        {
            get
            {
                if (_diagramEditor == null)
                {
                    var engine = AP.Deps.Engine;

                    foreach (var view in engine.Frame.GetViews())
                    {
                        _diagramEditor = view as DiagramEditorWrapper;
                        if (_diagramEditor != null)
                        {
                            break;
                        }
                    }
                }
                return _diagramEditor;
            }
        }

        public void Reload()
        {
            if (IsDisposed)
            {
                return;
            }

            // With no diagram editor view nothing is rebuilt, yet the idle handler still clears
            // the flag, so the next attempt waits for another object change.
            if (DiagramEditor == null)
            {
                return;
            }

            SuspendLayout();

            // Get the rack from the selection.
            var editor = _deviceEditor.DeviceEditorFrame.Editor;
            var projectHandle = editor.ProjectHandle;
            var objectGuid = editor.ObjectGuid;

            DiagramEditor.DeselectAllObjects();
            var rack = Devices.Products.ProductHelper.GetRackFromModule(projectHandle, objectGuid);
            DiagramEditor.ResetSelection();

            var controls = this.mainPanel.Controls;
            // Going from the end keeps indexes valid while disposed controls leave the collection;
            // Clear then empties whatever is left.
            for (int i = controls.Count - 1; i >= 0; i--)
            {
                controls[i].Dispose();
            }
            controls.Clear();

            var info = new RackInformationControl();
            info.Dock = DockStyle.Top;

            // With no rack found the panel stays empty; passing false hides the name and
            // description columns.
            if (rack != null)
            {
                info.SetRack(rack, false);
                controls.Add(info);
            }
            // Passing true lays out the newly added child at once.
            ResumeLayout(true);
        }

        private void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            _needUpdate = true;
        }

        private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            _needUpdate = true;
        }

        private void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            _needUpdate = true;
        }

        private void OnApplicationIdle(object sender, EventArgs e)
        {
            if (_needUpdate)
            {
                Reload();
                // Cleared after Reload even when Reload returned early, so many events between
                // idles cost a single rebuild.
                _needUpdate = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each handler added in the constructor is removed here; otherwise the static and
                // service events would keep calling into a disposed page.
                Application.Idle -= OnApplicationIdle;
                AP.Deps.ObjectMgr.ObjectAdded -= ObjectMgr_ObjectAdded;
                AP.Deps.ObjectMgr.ObjectModified -= this.ObjectMgr_ObjectModified;
                AP.Deps.ObjectMgr.ObjectRemoved -= this.ObjectMgr_ObjectRemoved;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
