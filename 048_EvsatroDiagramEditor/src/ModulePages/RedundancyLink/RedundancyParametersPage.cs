/*
 * Hosts a redundancy parameters control inside the device editor and moves data between it and the
 * device's connector of the given module type. Reload fills the control from a read-only copy of
 * the device. Each Dirty event from the control triggers Save, which requests a modifiable copy
 * and writes the control's values into its connector. If no connector is found, Save reloads
 * instead. The _isReloading flag keeps Dirty events raised during filling from being saved back.
 * The advanced button opens a modal form that reads from a read-only copy and writes to a
 * modifiable one only on OK.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using System;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;

using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.ModulePages.RedundancyLink;

namespace Evsatro.DiagramEditor.ModulePages.RedundancyLink
{
    /// <summary>
    /// CoDeSys Editor page for Redundancy. 
    /// This Editor page is used for Redundancy over existing interface
    /// </summary>
    [TypeGuid("631928f7-bff9-4d74-8367-b565e53aef86")]
    public class RedundancyParametersPage : IEditorPage, IEditorPageAppearance
    {
        #region Fields

        private RedundancyParametersControl _control;
        private IDeviceEditor _editor;
        private Guid _applicationId;
        private Guid _objectId;
        private int _projectHandle;
        private int _moduleType;
        /// <summary>
        /// True only while Reload runs, so any Dirty event raised during that time makes Save
        /// return without writing.
        /// </summary>
        private bool _isReloading;

        #endregion Fields

        #region Ctor

        public RedundancyParametersPage(IDeviceObject deviceObject, IDeviceEditor editor, int moduleType)
        {
            _editor = editor;
            _moduleType = moduleType;
            _applicationId = AP.Deps.Engine.Projects.GetProjectByHandle(deviceObject.MetaObject.ProjectHandle).ActiveApplication;
            _projectHandle = deviceObject.MetaObject.ProjectHandle;
            _objectId = deviceObject.MetaObject.ObjectGuid;

            _control = new RedundancyParametersControl();
            _control.AdvancedButtonClick += new EventHandler(OnAdvancedButtonClick);
            _control.Dirty += new EventHandler(OnDirty);
            // On disposal the Dirty handler is removed, so a disposed control no longer triggers
            // saves.
            _control.Disposed += new EventHandler(OnControlDisposed);
        }
        #endregion Ctor

        #region IEditorPage

        /// <summary>
        /// see IEditorPage
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get { return _control; }
        }
        /// <summary>
        /// see IEditorPage
        /// </summary>
        public System.Drawing.Icon Icon
        {
            get { return null; }
        }
        /// <summary>
        /// see IEditorPage
        /// </summary>
        public string PageName
        {
            get { return Strings.RedundancyParametersPage_PageName; }
        }
        /// <summary>
        /// see IEditorPage
        /// </summary>
        public string PageIdentifier
        {
            get { return Strings.RedundancyParametersPage_PageIdentifier; }
        }
        /// <summary>
        /// see IEditorPage
        /// </summary>
        public void Reload()
        {
            try
            {
                // The flag is set before filling and cleared in finally, so an exception from the
                // control's Reload cannot leave Save permanently disabled.
                _isReloading = true;
                _control.Reload(GetConnector(false));
            }
            finally
            {
                _isReloading = false;
            }
        }
        /// <summary>
        /// see IEditorPage
        /// </summary>
        public void Save()
        {
            // do not save data if we reload the view
            if (_isReloading)
                return;

            try
            {
                // If this or a later step throws CancelledByUserException, the save is abandoned
                // and an error message is shown instead.
                CompareDiffHelper.LookingForCompareDiffView();
                IConnector connector = GetConnector(true);

                // When the modifiable object has no connector of this module type, the control is
                // refilled from the read copy rather than saved.
                if (connector != null)
                    _control.Save(connector);
                else
                    Reload();
            }
            catch (CancelledByUserException exc)
            {
                if(exc != null)
                    AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }
        #endregion IEditorPage

        #region Events

        private void OnDirty(object sender, EventArgs e)
        {
            Save();
        }

        private void OnControlDisposed(object sender, EventArgs e)
        {
            _control.Dirty -= new EventHandler(OnDirty);
        }

        #endregion Events

        #region Methods

        private IConnector GetConnector(bool modify)
        {
            // modify chooses between GetObjectToModify and GetObjectToRead. A null meta object
            // gives a null device, which is passed to ParameterHelper.GetConnector unchanged.
            IEditor editor = _editor.DeviceEditorFrame.Editor;
            IMetaObject mo = modify ? editor.GetObjectToModify() : editor.GetObjectToRead();
            IDeviceObject deviceObject = mo != null ? (IDeviceObject)mo.Object : null;

            return ParameterHelper.GetConnector(deviceObject, _moduleType);
        }

        #endregion Methods

        #region Event handler

        private void OnAdvancedButtonClick(object sender, EventArgs e)
        {
            // The using block disposes the form once the dialog has closed.
            using(RedundancyAdvancedForm formRedundancy = new RedundancyAdvancedForm())
            {
                formRedundancy.Reload(GetConnector(false));
                // While logged in, the OK button is disabled, so the dialog is not meant to return
                // OK and no changes are written.
                if(CoDeSysDeviceHelper.IsLoggedIn)
                    formRedundancy.EnableOKButton(false);
                // A modifiable copy is requested only after OK, so cancelling leaves the device
                // object untouched.
                if (formRedundancy.ShowDialog(AP.Deps.FrameForm) == System.Windows.Forms.DialogResult.OK)
                    formRedundancy.Save(GetConnector(true));
            }
        }
        #endregion Event handler
    }
}
