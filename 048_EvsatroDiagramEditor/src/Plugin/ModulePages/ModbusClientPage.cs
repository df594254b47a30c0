/*
 * Provides the settings page for a Modbus client connector: it builds two mapping grids, loads and
 * saves the connector's protocol choice, and checks child devices when the protocol changes. The
 * constructor makes a temporary device to cap how many rows the module grid may add. It then
 * defines the columns of both grids and loads their header text from throwaway modules. Reload and
 * Save call the base first, then read or write the connector's protocol parameter. When a protocol
 * radio button is checked, child devices whose protocol is not plain Modbus are listed, and the
 * user either converts them all or the choice is reverted.
 */
#region

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Forms;
using Evsatro.Forms.Grids;
using Evsatro.Resources;
using Evsatro.Utilities;

using System;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;



#endregion

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    [TypeGuid("{dc7d3e2a-baf9-4cb5-8e19-29b2d4703812}")]
    public class ModbusClientPage : ModbusMultigridCommonPage
    {
        /// <summary>
        /// Parameter id read and written on each child device. It is separate from the
        /// connector-level SpecialParameters.ModbusProtocol used by Reload and Save.
        /// </summary>
        private const long DeviceModbusProtocolParameterId = 5;

        public ModbusClientPage(IConnectorEditor editor, IDeviceIdentification deviceIdentification)
            : base(editor, @"1026 F002")
        {
            // The device is created only to read its MaxChildCount, which becomes the number of
            // rows the module grid always allows adding.
            IDeviceObject device =
                CoDeSysDeviceHelper.CreateDevice(((int) DeviceCategory.Client).ToString(CultureInfo.InvariantCulture), deviceIdentification.Id, deviceIdentification.Version);
            PageControl.MappingGridConfig.AlwaysAllowAddMaximum = new ModbusTcpClientData(device).MaxChildCount;
            SetupMultiGridColumnHeaders((int) DeviceCategory.Client, deviceIdentification);
        }

        public override string PageIdentifier
        {
            get { return @"ModbusClientParameterEditor"; }
        }

        public override string PageName
        {
            get { return Strings.ModbusClientPage_Title; }
        }

        public override void Reload(IConnector connector)
        {
            base.Reload(connector);

            // Loading stays true while SetupProtocol sets the radio buttons, so the change events
            // it raises return early in ControlUpdated instead of prompting the user.
            Loading = true;
            IParameter6 modbusProtocolParameter = ParameterHelper.GetConnectorParameter((long) SpecialParameters.ModbusProtocol, connector);
            PageControl.SetupProtocol(modbusProtocolParameter);
            Loading = false;
        }

        public override void Save(IConnector connector)
        {
            base.Save(connector);

            IParameter6 modbusProtocolParameter = ParameterHelper.GetConnectorParameter((long) SpecialParameters.ModbusProtocol, connector);
            // Stored as the string "TRUE" when RTU over TCP is selected, otherwise "FALSE".
            modbusProtocolParameter.Value = PageControl.ModbusProtocolIsRTUOverTCP ? "TRUE" : "FALSE";
        }

        protected override void ControlUpdated(object sender, EventArgs e)
        {
            // Skips handling during programmatic updates, such as Reload or reverting the choice
            // after the user answers No.
            if (Loading)
                return;

            string protocolName = null;

            RadioButton radio = sender as RadioButton;
            // Only a checked radio button starts the child check. Unchecked senders and non-radio
            // controls go straight to the base handling at the end.
            if (radio != null && radio.Checked)
            {
                int projectHandle = Editor.ConnectorEditorFrame.Editor.ProjectHandle;
                Guid parentObjectId = Editor.ConnectorEditorFrame.Editor.ObjectGuid;
                IMetaObjectStub parentObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, parentObjectId);

                // With no children nothing can conflict, so control falls through to the base
                // handling.
                if (parentObject.SubObjectGuids.Length > 0)
                {
                    Dictionary<Guid, string> subObjects = new Dictionary<Guid, string>();
                    foreach (Guid subObjectId in parentObject.SubObjectGuids)
                    {
                        IMetaObject subObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, subObjectId);
                        IDeviceObject deviceObject = subObject.Object as IDeviceObject;
                        // The parameter is looked up against each child's own device type.
                        IParameter8 protocolParameter = ParameterHelper.GetParameter(DeviceModbusProtocolParameterId, deviceObject, deviceObject.DeviceIdentification.Type);
                        // Children whose value differs from the Modbus enum value as an integer
                        // string are collected. They are keyed by object id so the modify loop
                        // below can fetch them again.
                        if (protocolParameter.Value != ((int) ModbusProtocolType.Modbus).ToString())
                        {
                            subObjects.Add(subObjectId, subObject.Name);
                        }
                        // Overwritten on each child, so the message shows the visible name of the
                        // last child's parameter.
                        protocolName = protocolParameter.VisibleName;
                    }

                    if (subObjects.Count > 0)
                    {
                        string names = string.Empty;

                        int j = 0;
                        foreach (string name in subObjects.Values)
                        {
                            names += String.Format(CultureInfo.InvariantCulture, "{0}, ", name);
                            // The post-increment puts a line break after the names at positions 2,
                            // 5, 8 and so on. For names A, B, C, D this gives "A, B, C, \r\nD, ".
                            if (j++ % 3 == 2)
                            {
                                names += "\r\n";
                            }
                        }
                        // The Trim strips the trailing ", " and any final line break, so "A, B, C,
                        // \r\n" becomes "A, B, C".
                        if (VeltebexMessageBox.ShowQuestion(
                                String.Format(CultureInfo.InvariantCulture,
                                              Strings.ModbusClientPage_UpdateDeviceAlert,
                                              protocolName, names.Trim(' ', ',', '\r', '\n'),
                                              ((int) ModbusProtocolType.Modbus).ToString()),
                                Strings.ModbusClientPage_UpdateDeviceAlertTitle, MessageBoxButtons.YesNo)
                            == DialogResult.Yes)
                        {
                            // The base handling runs first. Each listed child is then opened for
                            // modification, set to the Modbus value and written back with
                            // SetObject.
                            base.ControlUpdated(sender, e);
                            foreach (Guid objectId in subObjects.Keys)
                            {
                                IMetaObject subObject = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, objectId);
                                IDeviceObject deviceObject = subObject.Object as IDeviceObject;
                                IParameter8 protocolParameter = ParameterHelper.GetParameter(DeviceModbusProtocolParameterId, deviceObject, deviceObject.DeviceIdentification.Type);
                                protocolParameter.Value = ((int) ModbusProtocolType.Modbus).ToString();
                                SystemInstances.ObjectMgr.SetObject(subObject, true, null);
                            }
                        }
                        else
                        {
                            // On No, SetProtocolValue(false) resets the protocol control under
                            // Loading, so the change it causes does not re-enter this check.
                            Loading = true;
                            PageControl.SetProtocolValue(false);
                            Loading = false;
                        }
                        
                        // Returns in both branches, so the base handling runs at most once; on Yes
                        // it has already run above.
                        return;
                    }
                }
            }

            base.ControlUpdated(sender, e);
        }

        private void SetupMultiGridColumnHeaders(int category, IDeviceIdentification deviceIdentification)
        {
            // Assumes the page's Control is a ModbusPageControl; any other type leaves pageControl
            // null.
            ModbusPageControl pageControl = Control as ModbusPageControl;

            #region Device Mapping Grid (Module Mapping Grid)

            IMappingGridConfig deviceGridConfig = pageControl.DeviceMappingGridConfig;
            // The device grid's first column is the remove-button parameter, with an empty header.
            deviceGridConfig.AddColumn(new ParameterColumn((long) ConnectorParameters.DeviceRemoveButton, string.Empty));

            deviceGridConfig.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnType, ParameterColumn.GetDeviceNameColumnValue));
            deviceGridConfig.AddColumn(new ParameterColumn((long) SpecialParameters.OnlineChangeButton));
            deviceGridConfig.AddColumn(new ParameterColumn((long) SpecialParameters.UnitId, ParameterColumn.GetColumnValueOrEmpty));
            deviceGridConfig.AddColumn(new ParameterColumn((long) SpecialParameters.UnitIdVariable, ParameterColumn.GetColumnValueOrEmpty));
            deviceGridConfig.AddColumn(new ParameterColumn((long) SpecialParameters.SymbolMapping, ParameterColumn.GetIecVarColumnValueOrEmpty));
            deviceGridConfig.AddColumn(new ParameterColumn((long) SpecialParameters.DiscretInputs, ParameterColumn.GetColumnValueOrEmpty));
            deviceGridConfig.AddColumn(new ParameterColumn((long) SpecialParameters.DiscretVariable, ParameterColumn.GetColumnValueOrEmpty));
            deviceGridConfig.AddColumn(new ParameterColumn((long) SpecialParameters.AccessType, ParameterColumn.GetIecVarColumnValueOrEmpty));

            #endregion

            #region Module Mapping Grid

            IMappingGridConfig moduleGridConfig = pageControl.MappingGridConfig;
            // The module grid's first column is built from the grid config itself rather than from
            // a parameter id.
            moduleGridConfig.AddColumn(new ParameterColumn(moduleGridConfig));

            moduleGridConfig.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnName, ParameterColumn.GetInstanceNameColumnValue));
            moduleGridConfig.AddColumn(new ParameterColumn((long) SpecialParameters.DestIp, ParameterColumn.GetIPColumnValue));
            moduleGridConfig.AddColumn(new ParameterColumn((long) SpecialParameters.ModbusPort));

            #endregion

            // The two dummy modules differ only in connector type, Device or Client. They exist
            // only to supply header names.
            _dummyDeviceModule = CoDeSysDeviceHelper.CreateModule(category.ToString(CultureInfo.InvariantCulture),
                deviceIdentification.Id, deviceIdentification.Version, ((int) ConnectorType.Device).ToString(CultureInfo.InvariantCulture));
            _dummyModule = CoDeSysDeviceHelper.CreateModule(category.ToString(CultureInfo.InvariantCulture),
                deviceIdentification.Id, deviceIdentification.Version, ((int) ConnectorType.Client).ToString(CultureInfo.InvariantCulture));

            // Header text is read from the first connector of each dummy module, so each module
            // must have at least one connector.
            deviceGridConfig.LoadHeaderNames(_dummyModule.Connectors[0]);
            moduleGridConfig.LoadHeaderNames(_dummyDeviceModule.Connectors[0]);

            // Runs after this page's own columns and header names are in place.
            SetupCommonMultiGridColumnHeaders();
        }
    }
}
