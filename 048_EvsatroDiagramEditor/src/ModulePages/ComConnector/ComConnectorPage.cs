/*
 * Shows and edits a connector's serial port settings through a ComPageControl, and writes the
 * control's values back into the connector's parameters. Reload fills the control while _loading
 * is set, so its change events are not saved back. Save copies the control's values into
 * parameters and forces framing and timing values for types "0" and "1". ControlUpdated either
 * saves through the editor or reloads when the object cannot be modified. Changes made elsewhere
 * arrive through the object manager's ObjectModified event, which sets _isReloading so that Reload
 * refreshes the control instead of setting it up again. The advanced dialog and the baud-rate
 * handler write to a copy opened for modification and commit it with SetObject.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.ModulePages.ComConnector;
using System.Linq.Expressions;
using Evsatro.Resources;
using System.Globalization;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.ModulePages.ComConnector
{
    /// <seealso cref="T:_3S.CoDeSys.DeviceEditor.IEditorPage" />
    /// <seealso cref="T:Evsatro.DiagramEditor.ModulePages.IConnectorConfigPage" />
    [TypeGuid("2a0151e4-bca3-44ac-afcc-1e034d6f99c7")]
    public class ComConnectorPage : IEditorPage, IConnectorConfigPage, IEditorPageAppearance
    {
        /// <summary>
        /// Filled on the first access of the OEMCustomization property and then shared by every
        /// page instance.
        /// </summary>
        private static OEMCustomization oemCustomization;
        private IConnectorEditor _editor;
        private ComPageControl _control;
        /// <summary>
        /// The connector last loaded, saved or read from the editor; it stays null until then, and
        /// while it is null ObjectMgr_ObjectModified ignores every event.
        /// </summary>
        private IConnector _connector;
        /// <summary>
        /// True while Reload pushes parameter values into the control, so ControlUpdated does not
        /// treat those changes as user edits and save them.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Set by the ObjectModified handler and by ControlUpdated just before they call Reload; it
        /// makes Reload call the control's own Reload instead of the Setup calls, and Reload clears
        /// it again.
        /// </summary>
        private bool _isReloading;

        #region Privates

        /// <summary>
        /// Reports whether the object named by the handle and GUID has a child device whose
        /// identification ID is in the OEM Modbus serial list. The first child that reads as a
        /// device object decides, because the method returns its result at once and later children
        /// are never examined. With no stub or no device child the result is false.
        /// </summary>
        private static bool HasModbusSerial(int projectHandle, Guid objectGuid)
        {
            var stub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
            if (stub != null)
            {
                foreach (var child in stub.SubObjectGuids)
                {
                    var childMetaObj = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, child);
                    if (childMetaObj != null)
                    {
                        var dev = childMetaObj.Object as IDeviceObject;
                        if (dev != null)
                        {
                            return AP.Deps.OemFeatures.ModbusSerialIds.Contains(dev.DeviceIdentification.Id);
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ComConnectorPage"/> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public ComConnectorPage(IConnectorEditor editor)
        {
            this._editor = editor;
            this._control = new ComPageControl();
            this._control.OnChange += new EventHandler(this.ControlUpdated);
            this._control.OnAdvanced += this.ShowAdvanced;
            this._control.OnCmbBaudRate_SelectedValueChanged += this.OnCmbBaudRate_ValueChanged;
            // Subscribes to a project-wide event; the handler unsubscribes itself the first time
            // it runs after the control has been disposed.
            AP.Deps.ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(this.ObjectMgr_ObjectModified);
        }

        #endregion Construction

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
                return "ComConnectorEditor";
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
                return Strings.ComConnectorParametersPage;
            }
        }

        #endregion

        #region IConnectorConfigPage Members

        /// <summary>
        /// Reload of page to display the selected connector parameters.
        /// </summary>
        /// <param name="connector">The block.</param>
        public void Reload(IConnector connector)
        {
            // Stays true until the control is filled, so any OnChange raised meanwhile is ignored
            // by ControlUpdated.
            this._loading = true;

            IParameter type = ParameterHelper.GetConnectorParameter(1L, connector);
            IParameter dataBits = ParameterHelper.GetConnectorParameter(4L, connector);
            IParameter baudrate = ParameterHelper.GetConnectorParameter(2L, connector);
            IParameter stopBits = ParameterHelper.GetConnectorParameter(5L, connector);
            IParameter parity = ParameterHelper.GetConnectorParameter(3L, connector);
            IParameter mode = ParameterHelper.GetConnectorParameter(7L, connector);

            // Requires the connector to have at least one adapter; modification mode depends on
            // whether the first adapter holds any module.
            bool deviceModule = (connector.Adapters[0].Modules.Length > 0);

            this._control.SetModification(deviceModule);
            // A normal load configures each field from its parameter; a reload started by
            // ObjectModified or ControlUpdated lets the control refresh itself from the connector
            // instead.
            if (this._isReloading == false)
            {
                this._control.SetupType(type);
                this._control.SetupStopBits(stopBits);
                this._control.SetupDataBits(dataBits);
                this._control.SetupBaudrate(baudrate);
                this._control.SetupParity(parity);
                this._control.SetupMode(mode);
            }
            else
            {
                this._control.Reload(connector);
                this._isReloading = false;
            }
            this._loading = false;
            // Stored only after loading finishes, so the ObjectModified handler starts reacting
            // once a first Reload has completed.
            this._connector = connector;
        }

        /// <summary>
        /// Saves the settings outside the controls.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Save(IConnector connector)
        {
            IParameter6 config = ParameterHelper.GetConnectorParameter(0L, connector);
            IParameter6 type = ParameterHelper.GetConnectorParameter(1L, connector);
            IParameter6 dataBits = ParameterHelper.GetConnectorParameter(4L, connector);
            IParameter6 baudrate = ParameterHelper.GetConnectorParameter(2L, connector);
            IParameter6 stopBits = ParameterHelper.GetConnectorParameter(5L, connector);
            IParameter6 parity = ParameterHelper.GetConnectorParameter(3L, connector);
            IParameter8 modus = ParameterHelper.GetConnectorParameter(7L, connector);

            // Parameter 0 is always reset to its default, whatever the control shows.
            config.Value = config.DefaultValue;
            type.Value = this._control.GetTypeValue;
            dataBits.Value = this._control.GetDataBitsValue;
            baudrate.Value = this._control.GetBaudrateValue;
            stopBits.Value = this._control.GetStopBitsValue;
            parity.Value = this._control.GetParityValue;
            modus.Value = this._control.GetModeValue;

            IParameter6 framing = ParameterHelper.GetConnectorParameter(6L, connector);
            IParameter6 maxCharTime = ParameterHelper.GetConnectorParameter(12L, connector);
            IParameter6 maxCharTimeAfterFirst = ParameterHelper.GetConnectorParameter(13L, connector);
            IParameter6 timeoutMasterAlive = ParameterHelper.GetConnectorParameter(10L, connector);

            // For types "0" and "1", parameters 6, 12 and 13 are forced to "3", "0" and "0". Type
            // "0" also sets parameter 10 to "0", while type "1" keeps its value. Any other type
            // leaves all four parameters unchanged.
            if (type.Value == "0" || type.Value == "1")
            {
                framing.Value = "3";
                maxCharTime.Value = "0";
                maxCharTimeAfterFirst.Value = "0";
                if (type.Value == "0")
                {
                    timeoutMasterAlive.Value = "0";
                }
            }

            this._connector = connector;
        }

        /// <summary>
        /// Maps a baud rate string to a threshold string: below 9600 gives "1", above 38400 gives
        /// "8", and 9600 to 38400 inclusive gives "4". For example, 4800 gives "1", 19200 gives "4"
        /// and 115200 gives "8". A null string converts to 0 and gives "1", and a non-numeric
        /// string makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        private static string GetThreshold(string baudrate)
        {
            string result = "4";
            if (Convert.ToInt32(baudrate, CultureInfo.InvariantCulture) < 9600)
            {
                result = "1";
            }
            else if (Convert.ToInt32(baudrate, CultureInfo.InvariantCulture) > 38400)
            {
                result = "8";
            }
            return result;
        }

        #endregion

        private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            // Once the page's control is disposed, the handler detaches from the object manager so
            // the page stops receiving events.
            if (this._control.IsDisposed)
            {
                AP.Deps.ObjectMgr.ObjectModified -= new ObjectModifiedEventHandler(this.ObjectMgr_ObjectModified);
                return;
            }

            // Events that carry an editor are skipped, as is every event that arrives before a
            // connector has been loaded or saved.
            if (e.Editor != null || this._connector == null)
                return;

            var metaObj = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
            // Only an explicit connector is compared; a non-explicit connector is not reloaded here.
            if ((this._connector as IExplicitConnector)?.MetaObject.Equals(metaObj) == true)
            {
                IConnector connector = metaObj.Object as IConnector;
                // The modified object is read as the connector to show; the flag sends Reload down
                // the control's own refresh path.
                this._isReloading = true;
                this.Reload(connector);
            }
        }

        private void ShowAdvanced(object sender, EventArgs e)
        {
            // A CancelledByUserException from the compare-view check or any later step ends up in
            // the catch below, which shows an error message.
            try
            {
                // Check if the open Compare&Edit window is allowed
                // If is not allowed to open it, a exception is thrown
                // or a valid window handel is returned
                CompareDiffHelper.LookingForCompareDiffView();

                using (ComAdvanceSettings dialog = new ComAdvanceSettings())
                {
                    // Rereads the connector from the editor, so the dialog starts from the stored
                    // values rather than from whatever _connector held before.
                    this._connector = this._editor.ConnectorEditorFrame.Editor.GetObjectToRead().Object as IConnector;

                    // get necessary parameters
                    var eventsParameter = ParameterHelper.GetConnectorParameter(1L, this._connector);      // event P0001
                    var threshParameter = ParameterHelper.GetConnectorParameter(9L, this._connector);      // telegram threshold
                    var rxontx = ParameterHelper.GetConnectorParameter(10L, this._connector);              //rx on tx enable
                    var rxDcdEndParam = ParameterHelper.GetConnectorParameter(12L, this._connector);    //rx dcd event enable
                    var rxCtsEndParam = ParameterHelper.GetConnectorParameter(13L, this._connector);    //rx cts event enable
                    var terminationParameter = ParameterHelper.GetConnectorParameter(14L, this._connector);  //termination enable
                    var framingParameter = ParameterHelper.GetConnectorParameter(6L, this._connector);  //framing

                    bool rxOnTxFlag = true;

                    bool showHandshake = false;

                    // threshhold
                    bool showThreshhold = this._connector.Adapters[0].Modules.Length > 0;

                    // need hand shake  
                    bool handShakeFlag = true;

                    // rx dcd event 
                    bool rxdcdFlag = true;

                    // rx cts event 
                    bool rxctsFlag = true;

                    bool byteSynchronization = false;
                    
                    // When parameter 1 is "0" or "1", the handshake row is shown with its flag
                    // false, and the DCD and CTS flags are false. A value of "0" also clears the
                    // RX-on-TX flag and sets byteSynchronization, which is passed to the
                    // termination setup. Any other value keeps the defaults: handshake hidden and
                    // all flags true.
                    if (eventsParameter.Value == "0" || eventsParameter.Value == "1")
                    {
                        showHandshake = true;
                        handShakeFlag = false;
                        
                        // if byte sync do not show it
                        rxdcdFlag = false;

                        // if byte sync do not show it
                        rxctsFlag = false;
                        if (eventsParameter.Value == "0")
                        {
                            rxOnTxFlag = false;
                            byteSynchronization = true;
                        }
                    }

                    dialog.SetupSerialEvents(eventsParameter);
                    dialog.SetupHandshaking(framingParameter, handShakeFlag, showHandshake);
                    // The threshold, RX-on-TX, DCD and CTS rows are shown only when the
                    // connector's first adapter holds a module.
                    dialog.SetupThreshold(threshParameter, true, showThreshhold);
                    dialog.SetupRXOnTX(rxontx, rxOnTxFlag, showThreshhold);
                    dialog.SetupRXDcdEvent(rxDcdEndParam, rxdcdFlag, showThreshhold);
                    dialog.SetupRXCtsEvent(rxCtsEndParam, rxctsFlag, showThreshhold);

                    // Parameter 14 may be absent; in that case the termination option is hidden
                    // and is not written back later.
                    if (terminationParameter != null)
                    {
                        dialog.SetupEnableTermination(terminationParameter, byteSynchronization, false);
                    }
                    else
                    {
                        dialog.HideEnableTermination();
                    }


                    // Only Cancel discards the dialog; any other result writes the dialog's values
                    // back.
                    if (dialog.ShowDialog(this._control) == DialogResult.Cancel)
                        return;

                    IExplicitConnector connector = this._connector as IExplicitConnector;
                    // Edits go to a copy obtained for modification: the connector's own meta
                    // object if it is explicit, otherwise its device object's meta object. The
                    // parameters are fetched again from that copy because the ones read above
                    // belong to the object opened for reading.
                    IMetaObject metaObj = AP.Deps.ObjectMgr.GetObjectToModify((connector != null) ? connector.MetaObject : this._connector.GetDeviceObject().MetaObject);

                    IConnector copyBlock = metaObj.Object as IConnector;

                    eventsParameter = ParameterHelper.GetConnectorParameter(1L, copyBlock);      // event P0001
                    threshParameter = ParameterHelper.GetConnectorParameter(9L, copyBlock);      // telegram threshold
                    rxontx = ParameterHelper.GetConnectorParameter(10L, copyBlock);      // rx on tx enable
                    rxDcdEndParam = ParameterHelper.GetConnectorParameter(12L, copyBlock);     // dcd event enable
                    rxCtsEndParam = ParameterHelper.GetConnectorParameter(13L, copyBlock);     // cts event enable
                    terminationParameter = ParameterHelper.GetConnectorParameter(14L, copyBlock);   // termination enable
                    framingParameter = ParameterHelper.GetConnectorParameter(6L, copyBlock);     //framing

                    // write parameters
                    framingParameter.Value = dialog.GetHandshakingValue;
                    threshParameter.Value = dialog.GetThresholdValue;
                    rxontx.Value = dialog.GetRXOnTXValue;
                    rxDcdEndParam.Value = dialog.GetRXDcdEventValue;
                    rxCtsEndParam.Value = dialog.GetRXCtsEventValue;

                    if (terminationParameter != null)
                    {
                        terminationParameter.Value = dialog.GetEnableTerminationValue;
                    }

                    AP.Deps.ObjectMgr.SetObject(metaObj, true, this._editor);
                }
            }
            catch (CancelledByUserException ex)
            {
                //Display custom error text for a cancelled operation.
                if (ex != null)
                {
                    // Shown for any CancelledByUserException raised in the try block, including
                    // one from the compare-view check before the dialog opens.
                    AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }

        /// <summary>
        /// Loads the OEM customization from its default path on first access and returns the same
        /// instance after that; if the load yields null, the next access tries again.
        /// </summary>
        private static OEMCustomization OEMCustomization
        {
            get
            {
                if (oemCustomization == null)
                {
                    oemCustomization = OEMCustomization.LoadFromDefaultPath();
                }
                return oemCustomization;
            }
        }

        private void OnCmbBaudRate_ValueChanged(object sender, EventArgs e)
        {
            // With no editor the connector becomes null, and the handler returns without changing
            // anything.
            this._connector = this._editor?.ConnectorEditorFrame.Editor.GetObjectToRead().Object as IConnector;
            if (this._connector == null)
                return;

            // The threshold is adjusted only when the edited object has a Modbus serial child
            // device.
            if (HasModbusSerial(this._editor.ConnectorEditorFrame.Editor.ProjectHandle, this._editor.ConnectorEditorFrame.Editor.ObjectGuid))
            {
                var threshparam = ParameterHelper.GetConnectorParameter(9L, this._connector);
                // Example: selecting 57600 computes "8", which is then written to parameter 9 of
                // the modifiable copy and committed.
                string threshold = GetThreshold(this._control.GetBaudrateValue);

                IExplicitConnector connector = this._connector as IExplicitConnector;
                // The threshold is written to a copy opened for modification, not to the connector
                // read for display.
                IMetaObject metaObj = AP.Deps.ObjectMgr.GetObjectToModify((connector != null) ? connector.MetaObject : this._connector.GetDeviceObject().MetaObject);
                IConnector copyBlock = metaObj.Object as IConnector;
                ParameterHelper.GetConnectorParameter(9L, copyBlock).Value = threshold;
                AP.Deps.ObjectMgr.SetObject(metaObj, true, this._editor);
            }
        }

        private void ControlUpdated(object sender, EventArgs e)
        {
            // Changes raised while Reload is filling the control are ignored.
            if (this._loading == false)
            {
                // If the object can be opened for modification, the editor saves it. Otherwise the
                // control is refreshed from the stored connector through the _isReloading path.
                if (this._editor.ConnectorEditorFrame.Editor.GetObjectToModify() != null)
                    this._editor.Save(true);
                else
                {
                    var connector = this._editor.ConnectorEditorFrame.Editor.GetObjectToRead().Object as IConnector;
                    this._isReloading = true;
                    this.Reload(connector);
                }

            }
        }
    }
}
