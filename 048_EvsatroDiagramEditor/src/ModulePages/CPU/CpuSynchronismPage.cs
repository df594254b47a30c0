using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Protocols.PreventModification;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.ModulePages.CPU;
using Evsatro.Forms.Util.ParamLoader;
using Evsatro.Resources;
using Evsatro.Utilities;
using System;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.ModulePages.CPU
{
    /// <summary>
    /// Time synchronisation page; it reads and writes the connector that matches the CPU module
    /// type.
    /// </summary>
    [TypeGuid("{d9bb9761-2f0b-494b-8f1a-4f33a3e99ab6}")]
    public class CpuSynchronismPage : IEditorPage, IEditorPageAppearance
    {
        private CpuSynchronismControl _control;
        private readonly int _moduleType;
        private readonly IDeviceEditorFrame _editorFrame;
        /// <summary>
        /// Set while reloading so that dirty events raised by filling the control do not save the
        /// values back.
        /// </summary>
        private bool _isReloading;

        public CpuSynchronismPage(IDeviceEditorFrame editorFrame, int moduleType)
        {
            _editorFrame = editorFrame;
            _moduleType = moduleType;

            // build the UI control
            _control = new CpuSynchronismControl();
            _control.Dirty += OnDirty;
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
            get { return Strings.CpuSynchronismPage_Name; }
        }

        /// <summary>
        /// Getter for the unique id of this editor page within the device configuration
        /// </summary>
        public string PageIdentifier
        {
            get { return "CpuSNTPConfiguration"; }
        }

        /// <summary>
        /// Updates the control within this page
        /// </summary>
        public void Reload()
        {
            try
            {
                _isReloading = true;
                // Reads the connector without asking for modification, so a reload leaves the
                // device object unchanged.
                _control.Reload(GetConnector(false));
            }
            finally
            {
                _isReloading = false;
            }
        }


        /// <summary>
        /// Save the control within this page
        /// </summary>
        public void Save()
        {
            // Skips saving while a reload is in progress; otherwise the values half loaded into
            // the control would be written back.
            if (_isReloading)
            {
                return;
            }

            try
            {
                // May throw CancelledByUserException, which is caught below and shown as an error
                // message.
                CompareDiffHelper.LookingForCompareDiffView();
                IConnector connector = GetConnector(true);

                if (connector != null)
                {
                    _control.Save(connector);
                }
                else
                {
                    // With no modifiable connector nothing is saved, and the control is reloaded
                    // so it shows the stored values again.
                    Reload();
                }
            }
            catch (CancelledByUserException ex)
            {
                if (ex != null)
                {
                    AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }

        private void OnControlDisposed(object sender, EventArgs e)
        {
            _control.Dirty -= OnDirty;
        }



        private void OnDirty(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Helper method which is used to locate the corresponding connector within the 
        /// device configuration
        /// </summary>
        /// <param name="modify"></param>
        /// <returns>
        /// The found Connector object
        /// </returns>
        private IConnector GetConnector(bool modify)
        {
            return ParameterHelper.GetConnector(_editorFrame.GetDeviceObject(modify), _moduleType);
        }

        private IConnector GetMasterToolConnector(bool modify)
        {
            return ParameterHelper.GetMasterToolConnector(_editorFrame.GetDeviceObject(modify));
        }
    }
}
