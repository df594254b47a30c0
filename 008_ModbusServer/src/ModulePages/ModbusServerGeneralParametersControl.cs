/*
 * Builds the general-parameters editor for a device bound either as a Modbus server or as a Modbus
 * slave. The constructor registers both binding types and both mapping types, reads a target
 * setting that can force the mappings to read-only, and wires the TCP port, connection mode and
 * slave address controls to a form parameter loader while the grid holds the mapping rows. Reload,
 * Save, position selection and standard commands are each forwarded to the loader, the grid, or
 * both. Which binding the loader resolves decides whether the filters button is shown and which
 * help file is returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CodeBase.Extensions;
using CodeBase.Grid;
using CodeBaseUI.ControlUserStatus;
using CodeBaseUI.Loader;
using CodeBaseUI.OnlineMode;
using Modbus.Server.Bindings;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;

namespace Modbus.Server.ModulePages
{
    public partial class ModbusServerGeneralParametersControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        readonly OnlineControlsManager _onlineControlsMgr = new OnlineControlsManager();
        readonly ControlUserStatusManager _controlUserStatusMgr;

        FormParameterLoader _loader;
        IDeviceEditorFrame _deviceEditorFrame;

        /// <summary>
        /// InitializeComponent runs first because the grid, the error provider and the bound
        /// controls are all used later in this constructor.
        /// </summary>
        public ModbusServerGeneralParametersControl(IDeviceEditorFrame deviceEditorFrame)
        {
            InitializeComponent();
            _deviceEditorFrame = deviceEditorFrame;

            // Both the server and the slave binding types are registered, so the loader can accept
            // whichever one the edited device uses; IsModbusServer and IsModbusSlave later compare
            // against the type it resolved.
            var bindType = new CodeBase.DeviceBinding.DeviceAdapter();
            bindType.AddDeviceBindType(typeof(ModbusServerBinding));
            bindType.AddDeviceBindType(typeof(ModbusSlaveBinding));

            var bindMapping = new CodeBase.DeviceBinding.DeviceAdapter();
            bindMapping.AddDeviceBindType(typeof(ModbusServerMappingBinding));
            bindMapping.AddDeviceBindType(typeof(ModbusSlaveMappingBinding));

            var projectHandle = deviceEditorFrame.Editor.ProjectHandle;
            var editedObjectGuid = deviceEditorFrame.Editor.ObjectGuid;

            // The force-read-only flag comes from the target device's settings and defaults to
            // false when the setting is absent; it is passed to the grid setup.
            var deviceObject = SystemInstances.ObjectMgr.GetTargetDeviceStub(projectHandle).ToObject<_3S.ElreVia.DeviceObject.IDeviceObject>(false);
            var mustForceReadOnly = SystemInstances.TargetSettingsMgr.Settings.GetTargetSettingsById(deviceObject.DeviceIdentification).GetSettingValue("modbus_symbol_server\\force_readonly_mappings", false);

            mappingsGrid.Setup(bindMapping, projectHandle, editedObjectGuid, mustForceReadOnly, true, true);
            // The loader has to exist before LoadControl and before IsModbusServer, which reads
            // _loader.DeviceBindingType.
            _loader = new FormParameterLoader(bindType, deviceEditorFrame.Editor, errorProvider, 0, false, false);

            _loader.LoadControl("TcpPort", tcpPortNud, tcpPortLabel);
            _loader.LoadControl("ConnectionMode", protocolCombo, protocolLabel);
            _loader.LoadControl("SlaveAddress", slaveAddressNud, slaveAddressLabel);

            // The filters dialog is offered only for the server binding; with a slave binding the
            // button is hidden.
            if(IsModbusServer)
                filtersBtn.Visible = true;
            else
                filtersBtn.Visible = false;
            
            _onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(mappingsGrid));
            // User status is keyed on the edited object and this control's type name, and Reload
            // restores it.
            _controlUserStatusMgr = new ControlUserStatusManager(editedObjectGuid, GetType().FullName);
            _controlUserStatusMgr.AddHandler(new DeviceDataGridUserStatusHandler(mappingsGrid));
        }

        public IList<Control> OnlineModeExcludeList { get { return _onlineControlsMgr.Controls; } }

        bool IsModbusServer { get { return _loader.DeviceBindingType == typeof(ModbusServerBinding); } }
        bool IsModbusSlave { get { return _loader.DeviceBindingType == typeof(ModbusSlaveBinding); } }

        public void UpdateOnlineMode(bool isOnline)
        {
            _onlineControlsMgr.UpdateOnlineMode(isOnline);
        }

        public void Reload()
        {
            // The loader and the grid are reloaded first, and the saved user status is restored
            // last.
            _loader.Reload();
            mappingsGrid.Reload();
            _controlUserStatusMgr.RestoreAll();
        }

        public void Save()
        {
            _loader.Save(false, false);
            mappingsGrid.Save();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public bool CanSelectPosition(long position, int length)
        {
            // A position is selectable if either a loaded parameter control or a grid row claims
            // it.
            return _loader.CanSelect(position) || mappingsGrid.CanSelectPosition(position, length);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public void SelectPosition(long position, int length)
        {
            // Both the loader and the grid receive the selection, whichever of them owns the
            // position.
            _loader.Select(position);
            mappingsGrid.SelectPosition(position, length);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "The parameter name is correct.")]
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return mappingsGrid.CanExecuteStandardCommand(commandGuid);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "The parameter name is correct.")]
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            mappingsGrid.ExecuteStandardCommand(commandGuid);
        }

        public string GetOnlineHelpKeyword()
        {
            // No keyword is given; help is located through GetOnlineHelpUrl instead.
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            // Picks the server or slave help file, then appends the page path; for example, a
            // server binding yields the server file name followed by "::/General_Parameters.htm".
            var chmFileName = IsModbusServer ? "Veltebex.Hadron.Modbus.Server.chm" : "Veltebex.Hadron.Modbus.Slave.chm";
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}::/General_Parameters.htm", chmFileName);
        }

        void OnFiltersBtnClick(object sender, EventArgs e)
        {
            ModbusServerFilters deviceFilters = new ModbusServerFilters(_deviceEditorFrame.Editor);
            // Any dialog result other than OK discards the dialog's edits through Cancel.
            if (deviceFilters.ShowDialog() == DialogResult.OK)
                deviceFilters.Save();
            else
                deviceFilters.Cancel();
        }

        void OnAdvancedBtnClick(object sender, EventArgs e)
        {
            ModbusServerAdvancedSettings deviceAdvancedSettings = new ModbusServerAdvancedSettings(_deviceEditorFrame.Editor);
            if (deviceAdvancedSettings.ShowDialog() == DialogResult.OK)
                deviceAdvancedSettings.Save();
            else
                deviceAdvancedSettings.Cancel();
        }
    }
}
