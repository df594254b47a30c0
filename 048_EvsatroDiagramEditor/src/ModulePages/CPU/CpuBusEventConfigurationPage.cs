using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Forms.ModulePages.CPU;
using Evsatro.Resources;
using System;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.ModulePages.CPU
{
    /// <summary>
    /// Bus event page; every dirty event is passed straight to the control's save.
    /// </summary>
    [TypeGuid("{e14eb1be-9b82-4eec-8583-d7c70cf09661}")]
    public class CpuBusEventConfigurationPage : IEditorPage, IEditorPageAppearance
    {
        private CpuBusEventConfigurationControl _control;
        public CpuBusEventConfigurationPage()
        {
            // build the UI control
            _control = new CpuBusEventConfigurationControl();
            _control.Dirty += OnDirty;
            // Unhooks the dirty handler when the control is disposed, so a disposed control cannot
            // trigger a save.
            _control.Disposed += OnControlDisposed;
        }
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
        public System.Drawing.Icon Icon
        {
            get { return null; }
        }

        /// <summary>
        /// Getter for the name of this device editor tab bar entry
        /// </summary>
        public string PageName
        {
            get { return Strings.CpuBusEventConfigurationPage_Name; }
        }

        /// <summary>
        /// Getter for the unique id of this editor page within the device configuration
        /// </summary>
        public string PageIdentifier
        {
            get { return "CpuBusEventConfiguration"; }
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
            _control.Save(sender, e);
        }
    }
}
