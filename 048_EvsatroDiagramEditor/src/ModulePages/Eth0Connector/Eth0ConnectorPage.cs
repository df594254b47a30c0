using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using System;
using System.Drawing;
using System.Windows.Forms;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.Objects;
using System.ComponentModel;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Components;
using Evsatro.Forms;

using Evsatro.Utilities;
using Evsatro.Forms.ModulePages.Eth0Connector;
using Evsatro.Resources;
using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;

namespace Evsatro.DiagramEditor.ModulePages.Eth0Connector
{

    /// <summary>
    /// Eth connector config page.
    /// 
    /// </summary>
    /// <seealso cref="T:_3S.CoDeSys.DeviceEditor.IEditorPage" />
    /// <seealso cref="T:Evsatro.DiagramEditor.ModulePages.IConnectorConfigPage" />
    [TypeGuid("c34d393d-0f5f-4d3c-9a08-006445ddbbf6")]
    public class Eth0ConnectorPage : IEditorPage, IConnectorConfigPage, IEditorPageAppearance
    {
        private IConnectorEditor _editor;
        private Eth0PageControl _control;
        private bool _loading;

        /// <summary>
        /// Initializes a new instance of the <see cref="Eth0ConnectorPage"/> class.
        /// </summary>
        /// <param name="editor">Connector editor.</param>
        public Eth0ConnectorPage(IConnectorEditor editor)
        {
            this._editor = editor;
            this._control = new Eth0PageControl();
            this._control.AdvancedButtonClick += new EventHandler(this.OnAdvancedButtonClick);
            this._control.Dirty += new EventHandler(this.ControlUpdated);
        }

        #region IEditorPage Members

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <value>
        /// The control.
        /// </value>
        public Control Control
        {
            get
            {
                return this._control;
            }
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public Icon Icon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the page identifier.
        /// </summary>
        /// <value>
        /// The page identifier.
        /// </value>
        public string PageIdentifier
        {
            get
            {
                return "Eth0ConnectorEditor";
            }
        }

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        /// <value>
        /// The name of the page.
        /// </value>
        public string PageName
        {
            get
            {
                return Strings.Eth0ConnectorParametersPage;
            }
        }

        #endregion

        #region IConnectorConfigPage Members

        /// <summary>
        /// Reload of page to display the selected connector parameters.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Reload(IConnector connector)
        {
            // The flag stays set while the control is refilled, so the Dirty events it raises
            // during reload are ignored by ControlUpdated and do not trigger another reload.
            this._loading = true;
            // Whether the project has a Modbus TCP head acting as fieldbus head is asked on every
            // reload, so the control always reflects the current project rather than a cached
            // answer.
            var modbusHeadActive = this._editor.ConnectorEditorFrame.Editor.ProjectHandle.HasModbusTcpHeadTargetWorkingAsFieldbusHead();
            this._control.Reload(connector, modbusHeadActive);
            this._loading = false;
        }

        /// <summary>
        /// Saves the settings outside the controls.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Save(IConnector connector)
        {
            try
            {
                // The compare view check runs before anything is written; if it throws
                // CancelledByUserException, the connector is left untouched and only an error
                // message is shown.
                CompareDiffHelper.LookingForCompareDiffView();

                this._control.Save(connector);
            }
            catch (CancelledByUserException ex)
            {
                //Display custom error text for a cancelled operation.
                if (ex != null)
                {
                    AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }

        #endregion

        /// <summary>
        /// Edits made while loading are ignored. When the object cannot be opened for modification,
        /// the page reloads so the control falls back to the stored values instead of keeping
        /// unsaved input.
        /// </summary>
        private void ControlUpdated(object sender, EventArgs e)
        {
            if (this._loading == false)
            {
                if (this._editor.ConnectorEditorFrame.Editor.GetObjectToModify() == null)
                    this._editor.Reload();
            }
        }

        /// <summary>
        /// Handles the Click event of the _advancedButton control.
        /// Displays Eth0AdvancedSettingsForm.
        /// </summary>
        private void OnAdvancedButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Check if the open Compare&Edit window is allowed
                // If is not allowed to open it, a exception is thrown
                // or a valid window handel is returned
                CompareDiffHelper.LookingForCompareDiffView();

                using (Eth0AdvancedSettingsForm dialog = new Eth0AdvancedSettingsForm())
                {
                    // The dialog reads from and saves to the device editor, not the connector, so
                    // it works on the whole device object.
                    var editor = this._editor.ConnectorEditorFrame.Editor;
                    dialog.Reload(editor);

                    // While logged in to the device the dialog is still shown, but read-only, so
                    // settings can be viewed and not changed online.
                    if (Devices.CoDeSysDeviceHelper.IsLoggedIn)
                    {
                        dialog.SetReadOnlyForm();
                    }

                    // Anything but OK, including closing the window, discards the dialog input
                    // without saving.
                    if (dialog.ShowDialog(AP.Deps.FrameForm) != DialogResult.OK)
                        return;

                    dialog.Save(editor);
                }
            }

            catch (CancelledByUserException ex)
            {
                //Display custom error text for a cancelled operation.
                if (ex != null)
                {
                    AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }
    }
}
