/*
 * Editor page that binds a RedundancyParametersControl to the connector of the given module type
 * on the edited device. Reload fills the control from the object returned by GetObjectToRead.
 * Every Dirty event from the control calls Save at once, which writes into the object fetched for
 * modification. The advanced button opens RedundancyAdvancedForm with the same read-then-modify
 * pattern.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Evsatro.Drawing.Resources;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.ModulePages.RedundancyLink;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Devices.File;
using Evsatro.Utilities.Compatibility;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.RedundancyLink
{
    [TypeGuid("631928f7-bff9-4d74-8367-b565e53aef86")]
    public class RedundancyParametersPage : IEditorPage, IEditorPageAppearance
    {
        private RedundancyParametersControl _control;
        private IDeviceEditor _editor;
        private Guid _applicationId;
	    private Guid _objectId;
        private int _projectHandle;
        private int _moduleType;
        /// <summary>
        /// Set during Reload so Dirty events raised while the control is being filled do not
        /// trigger a Save.
        /// </summary>
        private bool _isReloading;

        public RedundancyParametersPage(IDeviceObject deviceObject, IDeviceEditor editor, int moduleType)
        {
            _editor = editor;

            _moduleType = moduleType;

            _applicationId = SystemInstances.Engine.Projects.GetProjectByHandle(deviceObject.MetaObject.ProjectHandle).ActiveApplication;
	        _projectHandle = deviceObject.MetaObject.ProjectHandle;
	        _objectId = deviceObject.MetaObject.ObjectGuid;

            _control = new RedundancyParametersControl();

            _control.AdvancedButtonClick += OnAdvancedButtonClick;
            _control.Dirty += OnDirty;
            _control.Disposed += OnControlDisposed;
        }

        public Control Control
        {
            get { return _control; }
        }

        public Icon Icon
        {
            get { return null; }
        }

        public string PageName
        {
            get { return Strings.RedundancyParametersPage_PageName; }
        }

        public string PageIdentifier
        {
            get { return Strings.RedundancyParametersPage_PageIdentifier; }
        }

        public void Reload()
        {
            try
            {
                _isReloading = true;

                _control.Reload(GetConnector(false));
            }
            finally
            {
                // The finally block clears the flag even if the control's Reload throws, so later
                // edits still save.
                _isReloading = false;
            }
        }

        public void Save()
        {
            if (_isReloading)
            {
                return;
            }

	        try
	        {
		        CompareDiffHelper.LookingForCompareDiffView();

		        // If no connector can be fetched for modification, Reload puts the control back to
		        // the values from the read object instead of keeping unsaved edits.
		        IConnector connector = GetConnector(true);
		        if (connector != null)
		        {
			        _control.Save(connector);
		        }
		        else
		        {
			        Reload();
		        }
	        }
	        catch(CancelledByUserException)
	        {
		        // CancelledByUserException from the compare-view check aborts the save and shows
		        // this error box.
		        VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
	        }
        }

        private void OnDirty(object sender, EventArgs e)
        {
            Save();
        }

        private void OnControlDisposed(object sender, EventArgs e)
        {
            // Detaching Dirty stops a disposed control from triggering Save.
            _control.Dirty -= OnDirty;
        }

        private IConnector GetConnector(bool modify)
        {
            IEditor editor = _editor.DeviceEditorFrame.Editor;
            // The modify argument picks GetObjectToModify for writing or GetObjectToRead for
            // display; a null meta object is passed on as a null device to
            // ParameterHelper.GetConnector.
            IMetaObject metaObject = modify ? editor.GetObjectToModify() : editor.GetObjectToRead();

            return ParameterHelper.GetConnector(metaObject != null ? (IDeviceObject)metaObject.Object : null, _moduleType);
        }

        private void OnAdvancedButtonClick(object sender, EventArgs e)
        {
            using (RedundancyAdvancedForm form = new RedundancyAdvancedForm())
            {
                form.Reload(GetConnector(false));
                if (CoDeSysDeviceHelper.IsLoggedIn)
                {
                    // While logged in, the OK button is disabled.
                    form.EnableOKButton(false);
                }

                if (form.ShowDialog(SystemInstances.FrameForm) == DialogResult.OK)
                {
                    // The connector is fetched for modification only after OK; a null result saves
                    // nothing.
                    IConnector connector = GetConnector(true);
                    if (connector != null)
                    {
                        form.Save(connector);
                    }
                }
            }
        }
    }
}
