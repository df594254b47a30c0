/*
 * A Modbus TCP client settings page built on the shared multigrid Modbus page. The constructor
 * builds a temporary device object to read the child limit, then configures two mapping grids and
 * their header names. Reload and Save move the RTU-over-TCP choice between connector parameter 4
 * and the page control. A Loading flag makes ControlUpdated ignore changes made by the code
 * itself. When the user checks a protocol radio button, devices under the edited object whose
 * parameter 5 is not "1" are listed in a Yes/No prompt: Yes updates them, No puts the protocol
 * choice back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.Modbus;
using Evsatro.Forms;
using Evsatro.Forms.Grids;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.ModulePages
{
    /// <summary>
    /// Modbus Client page in TCP/IP settings for Modbus TCP protocol.
    /// </summary>
    /// <seealso cref="Evsatro.DiagramEditor.ModulePages.ModbusMultigridCommonPage" />
    [TypeGuid("{dc7d3e2a-baf9-4cb5-8e19-29b2d4703812}")]
    public class ModbusClientPage : ModbusMultigridCommonPage
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusClientPage"/> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="deviceIdentification">The device identification.</param>
        public ModbusClientPage(IConnectorEditor editor, IDeviceIdentification deviceIdentification)
            : base(editor, "1026 F002")
        {
            // A device of category 43112 is created from the identification only to read
            // MaxChildCount from ModbusTcpClientData. The same limit caps how many mapping rows
            // can be added and is passed to InitNumMappings.
            IDeviceObject deviceObject = AP.Deps.DeviceHelper.CreateDevice(43112,
                deviceIdentification.Id, deviceIdentification.Version);
            this.PageControl.MappingGridConfig.AlwaysAllowAddMaximum =
                new ModbusTcpClientData(deviceObject).MaxChildCount;

            this.SetupMultiGridColumnHeaders(43112, deviceIdentification);
            this.InitNumMappings(new ModbusTcpClientData(deviceObject).MaxChildCount);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the page identifier.
        /// </summary>
        /// <value>
        /// The page identifier.
        /// </value>
        public override string PageIdentifier
        {
            get { return "ModbusClientParameterEditor"; }
        }

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        /// <value>
        /// The name of the page.
        /// </value>
        public override string PageName
        {
            get { return Strings.ModbusClientPage_Title; }
        }

        /// <summary>
        /// Initialize all UI element of the page.
        /// </summary>
        /// <param name="connector">The interface to resolve the corresponding connector</param>
        public override void Reload(IConnector connector)
        {
            base.Reload(connector);
            // Loading is raised only around SetupProtocol, so control events fired while the
            // stored protocol is applied return early in ControlUpdated instead of prompting.
            this.Loading = true;
            IParameter protocolParameter = ParameterHelper.GetConnectorParameter(4L, connector);
            this.PageControl.SetupProtocol(protocolParameter);
            this.Loading = false;
        }

        /// <summary>
        /// Saves the page.
        /// </summary>
        /// <param name="connector">The Connector to save changes for.</param>
        public override void Save(IConnector connector)
        {
            // After the base save, connector parameter 4 holds the text "TRUE" or "FALSE", chosen
            // from the page control's RTU-over-TCP flag.
            base.Save(connector);
            IParameter protocolParameter = ParameterHelper.GetConnectorParameter(4L, connector);
            if (this.PageControl.ModbusProtocolIsRTUOverTCP)
            {
                protocolParameter.Value = "TRUE";
            }
            else
            {
                protocolParameter.Value = "FALSE";
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Controls the updated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected override void ControlUpdated(object sender, EventArgs e)
        {
            // Changes made while Loading is set, from Reload or from the revert below, skip all
            // handling, base handling included.
            if (this.Loading)
            {
                return;
            }

            string protocolName = null;
            RadioButton rbutton = sender as RadioButton;
            // Only a radio button that has just become checked starts the device check. Other
            // senders and unchecked buttons fall through to the base handler.
            if (rbutton != null && rbutton.Checked)
            {
                int projectHandle = this.Editor.ConnectorEditorFrame.Editor.ProjectHandle;
                Guid objectGuid = this.Editor.ConnectorEditorFrame.Editor.ObjectGuid;
                IMetaObjectStub parent = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);

                // With no sub-objects under the edited object, nothing needs converting and the
                // base handler runs directly.
                if (parent.SubObjectGuids.Length != 0)
                {
                    Dictionary<Guid, string> changedDeviceNames = new Dictionary<Guid, string>();
                    foreach (Guid currentDeviceGuid in parent.SubObjectGuids)
                    {
                        IMetaObject devicemetaobject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, currentDeviceGuid);
                        IDeviceObject deviceObject = devicemetaobject.Object as IDeviceObject;
                        // Parameter 5 is looked up with each device's own type. Any value other
                        // than "1" puts the device in the change list, keyed by its GUID.
                        IParameter deviceTopConvParam = ParameterHelper.GetParameter(5L, deviceObject, deviceObject.DeviceIdentification.Type);
                        if (deviceTopConvParam.Value != "1")
                        {
                            changedDeviceNames.Add(currentDeviceGuid, devicemetaobject.Name);
                        }

                        // protocolName is overwritten on every pass, so the prompt uses the
                        // visible name from the last sub-device read.
                        protocolName = deviceTopConvParam.VisibleName;
                    }

                    if (changedDeviceNames.Count > 0)
                    {
                        string deviceNames = string.Empty;

                        // Names are joined with ", " and a line break follows every third name.
                        // For A, B, C, D the counter values 0, 1, 2, 3 give "A, B, C, \r\nD, ",
                        // and the Trim below cuts the trailing ", ".
                        int count = 0;
                        foreach (string deviceName in changedDeviceNames.Values)
                        {
                            deviceNames += string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}, ", deviceName);
                            if (count++ % 3 == 2)
                            {
                                deviceNames += "\r\n";
                            }
                        }

                        // Format arguments are the parameter's visible name, the trimmed device
                        // list, and the target value "1".
                        string message = string.Format(System.Globalization.CultureInfo.InvariantCulture,Strings.ModbusClientPage_UpdateDeviceAlert, protocolName, deviceNames.Trim(' ', ',', '\r', '\n'), "1");
                        // The prompt offers Yes and No, with Yes as the default.
                        PromptResult result = AP.Deps.Engine.MessageService.Prompt(message, PromptChoice.YesNo, PromptResult.Yes);
                        if (result == PromptResult.Yes)
                        {
                            // The base handler applies the page change first. Then each listed
                            // device is fetched for modification, its parameter 5 is set to "1",
                            // and it is written back with SetObject.
                            base.ControlUpdated(sender, e);
                            foreach (Guid guid in changedDeviceNames.Keys)
                            {
                                IMetaObject deviceMetaObject = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, guid);
                                IDeviceObject deviceObject = deviceMetaObject.Object as IDeviceObject;
                                IParameter deviceTopConvParam = ParameterHelper.GetParameter(5L, deviceObject, deviceObject.DeviceIdentification.Type);
                                deviceTopConvParam.Value = "1";
                                AP.Deps.ObjectMgr.SetObject(deviceMetaObject, true, null);
                            }
                        }
                        else
                        {
                            // On No, the protocol control is reset with SetProtocolValue(false)
                            // under Loading, so the reset does not re-enter this handler. The base
                            // handler is not called, so the declined change is not applied.
                            this.Loading = true;
                            this.PageControl.SetProtocolValue(false);
                            this.Loading = false;
                        }

                        // Returning here keeps the base handler from running a second time after a
                        // prompt.
                        return;
                    }
                }
            }

            // Reached when the sender is not a newly checked radio button, when there are no
            // sub-objects, or when every device already has "1".
            base.ControlUpdated(sender, e);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Fills the device mapping grid with columns for parameters 1, 11 and 3–8 plus a
        /// device-name column, and the instance mapping grid with a selector, an instance name, an
        /// IP column for parameter 3, and parameter 4. Header names come from connector 0 of two
        /// modules built from the category and identification. The module built with "0" labels the
        /// device grid, and the module built with "4" labels the instance grid. The common headers
        /// are then added.
        /// </summary>
        private void SetupMultiGridColumnHeaders(int category, IDeviceIdentification deviceIdentification)
        {
            // The as-cast leaves ctl null if Control is not a ModbusPageControl, and the next line
            // would then throw.
            ModbusPageControl ctl = this.Control as ModbusPageControl;
            IMappingGridConfig config1 = ctl.DeviceMappingGridConfig;
            config1.AddColumn(new ParameterColumn(1L, string.Empty));
            config1.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnType, ParameterColumn.GetDeviceNameColumnValue));
            config1.AddColumn(new ParameterColumn(11L));
            config1.AddColumn(new ParameterColumn(3L, ParameterColumn.GetColumnValueOrEmpty));
            config1.AddColumn(new ParameterColumn(4L, ParameterColumn.GetColumnValueOrEmpty));
            config1.AddColumn(new ParameterColumn(5L, ParameterColumn.GetIecVarColumnValueOrEmpty));
            config1.AddColumn(new ParameterColumn(6L, ParameterColumn.GetColumnValueOrEmpty));
            config1.AddColumn(new ParameterColumn(7L, ParameterColumn.GetColumnValueOrEmpty));
            config1.AddColumn(new ParameterColumn(8L, ParameterColumn.GetIecVarColumnValueOrEmpty));
            IMappingGridConfig config2 = ctl.MappingGridConfig;
            config2.AddColumn(new ParameterColumn(config2));
            config2.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnName, ParameterColumn.GetInstanceNameColumnValue));
            config2.AddColumn(new ParameterColumn(3L, ParameterColumn.GetIPColumnValue));
            config2.AddColumn(new ParameterColumn(4L));

            // Both modules are kept in instance fields after header setup.
            this._dummyDeviceModule = CoDeSysDeviceHelper.CreateModule(category.ToString(System.Globalization.CultureInfo.InvariantCulture), deviceIdentification.Id, deviceIdentification.Version, "4");
            this._dummyModule = CoDeSysDeviceHelper.CreateModule(category.ToString(System.Globalization.CultureInfo.InvariantCulture), deviceIdentification.Id, deviceIdentification.Version, "0");
            config1.LoadHeaderNames(_dummyModule.Connectors[0]);
            config2.LoadHeaderNames(_dummyDeviceModule.Connectors[0]);
            this.SetupCommonMultiGridColumnHeaders();
        }

        #endregion
    }
}
