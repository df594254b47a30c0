/*
 * Editor page that shows CPU parameters in a CpuParametersPageControl and writes them back to the
 * device object. The constructor takes the project handle and object guid from the frame's editor
 * and wires the control's Dirty, Disposed and FormatTextRequest events. Because Dirty calls Save,
 * each edit is written at once. Reload reads through a module connector chosen by module type and
 * through a MasterTool connector, both fetched with modify false. Save fetches both with modify
 * true and sends each setting to the connector it belongs to.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
namespace Evsatro.DiagramEditor.ModulePages.CPU
{
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Forms.ModulePages.CPU;
    using Evsatro.Forms.ModulePages.Modbus;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    [TypeGuid("{1dc67300-046d-4600-a5bc-46d0b8edcc86}")]
    public class CpuParametersPage : IEditorPage, IEditorPageAppearance
    {
        private CpuParametersPageControl _control;
        private Guid _objectGuid;
        private int _projectHandle;
        private int _moduleType;
        private IDeviceEditorFrame _editorFrame;

        public CpuParametersPage(IDeviceEditorFrame editorFrame, int moduleType)
        {
            _editorFrame = editorFrame;
            _moduleType = moduleType;
            _projectHandle = _editorFrame.Editor.ProjectHandle;
            _objectGuid = _editorFrame.Editor.ObjectGuid;
            CoDeSysDeviceHelper.GetNextoPlcDevice(_projectHandle, false);
            _control = new CpuParametersPageControl();
            // Dirty leads straight to Save, so the page has no separate apply step.
            _control.Dirty += OnDirty;
            // Once the control is disposed, the handler removes the Dirty subscription so a
            // disposed control can no longer trigger saves.
            _control.Disposed += OnControlDisposed;
            _control.FormatTextRequest += OnFormatTextRequest;
        }

        #region IEditorPage Members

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
            get { return Strings.CpuParametersPage_Name; }
        }

        public string PageIdentifier
        {
            get { return "CpuParameters"; }
        }

        public void Reload()
        {
            // The control receives whatever ParameterHelper returns for a read-only fetch,
            // including null.
            _control.Reload(_editorFrame, GetConnector(false), GetMasterToolConnector(false));
        }

        public void Save()
        {
            try
            {
                // This runs before any device object is fetched for modification. If it throws
                // CancelledByUserException, nothing below runs and the catch shows an error
                // message instead.
                CompareDiffHelper.LookingForCompareDiffView();

                var connector = GetConnector(true);
                // The MasterTool connector is requested only when the module connector exists, so
                // one missing connector avoids a second fetch for modification.
                var connectorMasterTool = connector != null ? GetMasterToolConnector(true) : null;
                if (connector != null && connectorMasterTool != null)
                {
                    // The general parameters and CAN termination are written through the module
                    // connector. The watchdog, retain/persistent consistency, retain/persistent FB
                    // and IO mapping settings go through the MasterTool connector.
                    _control.Save(connector);
                    _control.SaveCheckBoxWatchDog(connectorMasterTool);
                    _control.SaveCheckConsistRetainPersistent(connectorMasterTool);
                    _control.SaveCheckEnableRetainPersistentFB(connectorMasterTool);
                    _control.SaveCheckBoxCANTermination(connector);
                    _control.SaveCheckBoxIOMappings(connectorMasterTool);
                    return;
                }
                else
                    Reload();
            }
            catch (CancelledByUserException)
            {
                AP.Deps.Engine.MessageService.Error(Evsatro.Resources.Strings.CpuParametersPage_CompareViewOpenError);
            }
        }
        #endregion

        #region private methods, event handlers

        void OnFormatTextRequest(object sender, FormatTextEventArgs e)
        {
            // e.State must be an object array holding a boxed int byte offset at index 0 and bit
            // offset at index 1; anything else makes these casts throw. Example: a State of {4, 2}
            // gives byteOffset 4 and bitOffset 2.
            int byteOffset = (int)(e.State as object[])[0];
            int bitOffset = (int)(e.State as object[])[1];
            switch (e.Text)
            {
                // Texts other than DiagMarker, Retain and Persistent fall through and keep their
                // text. Retain and Persistent share the same %QB format.
                case "DiagMarker":
                    e.Text = UsedRange.CreateText(DeviceHelper.MakeDiagAddress(byteOffset, bitOffset));
                    break;
                case "Retain":
                case "Persistent":
                    e.Text = UsedRange.CreateText("%QB", byteOffset, bitOffset);
                    break;
            }
        }

        void OnControlDisposed(object sender, EventArgs e)
        {
            _control.Dirty -= OnDirty;
        }

        void OnDirty(object sender, EventArgs e)
        {
            this.Save();
        }

        IConnector GetConnector(bool modify)
        {
            // The modify flag is passed on to GetDeviceObject: Reload passes false and Save passes
            // true.
            return ParameterHelper.GetConnector(_editorFrame.GetDeviceObject(modify), _moduleType);
        }
        IConnector GetMasterToolConnector(bool modify)
        {
            return ParameterHelper.GetMasterToolConnector(_editorFrame.GetDeviceObject(modify));
        }
        #endregion
    }
}
