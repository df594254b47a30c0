using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Forms.ModulePages.GeneralParameters; // 053's control is the copy built
using Evsatro.Resources;
using Evsatro.Utilities;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.ModulePages.AllParameters
{
    /// <summary>
    /// Editor page wrapping the general parameters control; every change is written back at once.
    /// </summary>
    [TypeGuid("{6454e0ab-dc2f-4534-b3a8-c544fa1a9b9e}")]
    public class AllParametersPage : IEditorPage, IEditorPageAppearance
    {
        private GeneralParametersControl _control;
        public AllParametersPage(IDataElement[] dataElements, Editor deviceEditor)
        {
            _control = new GeneralParametersControl(dataElements, deviceEditor);
            // Each dirty notification saves straight away, so there is no separate commit step for
            // this page.
            _control.Dirty += OnDirty;
            // Unhooks the dirty handler when the control is disposed, so a disposed control cannot
            // trigger a save.
            _control.Disposed += OnControlDisposed;
        }

        #region IEditorPage Members

        /// <summary>
        /// Getter for the editor page which will be showed within the device tabbar
        /// </summary>
        public Control Control
        {
            get { return _control; }
        }

        /// <summary>
        /// Getter for the icon of the device tab bar
        /// </summary>
        public Icon Icon
        {
            get { return null; }
        }

        /// <summary>
        /// Getter for the name of this device editor tab bar entry
        /// </summary>
        public string PageName
        {
            get { return Strings.AllParametersPage_Name; }
        }

        /// <summary>
        /// Getter for the unique id of this editor page within the device configuration
        /// </summary>
        public string PageIdentifier
        {
            // Must match the page identifier listed in the connector's allowed pages, which the
            // factory checks.
            get { return "AllParametersPage"; }
        }
        /// <summary>
        /// Updates the control within this page
        /// </summary>
        public void Reload()
        {
            _control.Reload();
        }

        private void OnControlDisposed(object sender, EventArgs e)
        {
            _control.Dirty -= OnDirty;
        }

        private void OnDirty(object sender, EventArgs e)
        {
            _control.Save();
        }

        #endregion
    }
}
