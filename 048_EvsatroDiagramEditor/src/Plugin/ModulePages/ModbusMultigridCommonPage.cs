/*
 * Shared base for Modbus pages that show two linked grids. The mapping grid lists the edited
 * device's child devices, and the device grid lists the sub-objects of the selected child. Reload
 * fills the mapping grid from the device's sub-objects in Index order, then replays the current
 * selection, which rebuilds the device grid. Editing a child opens a device dialog when the child
 * is a Modbus device, and the request mapping dialog otherwise. Derived pages must set
 * _dummyDeviceModule before calling SetupCommonMultiGridColumnHeaders, which derives the mapping
 * count used for dialog limits and label ranges.
 */
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Forms;
using Evsatro.Forms.Grids;
using Evsatro.Utilities.IecVar;

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    public abstract class ModbusMultigridCommonPage : ModbusCommonPage
    {
        /// <summary>
        /// Temporary module created by a derived page; only its Id is read here, to pick the data
        /// class that supplies the mapping count.
        /// </summary>
        protected IDeviceObject _dummyDeviceModule;
        /// <summary>
        /// Maximum child count for this device kind. It stays 0 until
        /// SetupCommonMultiGridColumnHeaders sees a known Id. It is divided by 8 for the device
        /// dialog and used as the range length in label text.
        /// </summary>
        private int _numMappingsForDevice;

        protected ModbusMultigridCommonPage(IConnectorEditor editor, string modbusDeviceId)
            : base(editor, new ModbusPageControl(modbusDeviceId))
        {
            ModbusPageControl control = (ModbusPageControl)Control;
            // Subscribed once here; Reload also calls this handler directly, so the device grid
            // follows the restored selection.
            control.MappingsGridSelectedIndexChanged += ModbusClientPage_MappingsGridSelectedIndexChanged;
            control.MappingGridConfig.AlwaysAllowAdd = true;
        }

        public override void Reload(_3S.ElreVia.DeviceObject.IConnector connector)
        {
            Loading = true;
            _3S.ElreVia.DeviceObject.IParameter6 parameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2L, connector);
            PageControl.SetupStartAddress(parameter);

            _3S.ElreVia.Core.Objects.IMetaObject metaDevice = ( (_3S.ElreVia.Core.Objects.IObject) connector.GetDeviceObject()).MetaObject;
            // One row per sub-object is reserved before any row is filled.
            PageControl.MappingGridConfig.InitRows(metaDevice.SubObjectGuids.Length);

            var guidModules = new System.Collections.Generic.List<_3S.ElreVia.Core.Objects.IMetaObject>();

            // All sub-objects are read first so that the next loop can search them by Index.
            foreach (System.Guid guid in metaDevice.SubObjectGuids)
            {
                guidModules.Add(_3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToRead(metaDevice.ProjectHandle, guid));

            }

            // Rows are filled in Index order, not in the order the Guids are stored. For row i,
            // the first sub-object whose Index equals i is used, and position 0 is used when none
            // matches. For example, with sub-objects of Index 0 and 2 at positions 0 and 1, row 1
            // repeats the object at position 0.
            for (int i = 0; i < guidModules.Count; i++)
            {
                int indexOfFirstSubObjectForIndex = 0;
                for (int j = 0; j < guidModules.Count; j++)
                {
                    if (guidModules[j].Index == i)
                    {
                        indexOfFirstSubObjectForIndex = j;
                        break;
                    }
                }

                _3S.ElreVia.DeviceObject.IDeviceObject subDevice = guidModules[indexOfFirstSubObjectForIndex].Object as _3S.ElreVia.DeviceObject.IDeviceObject;
                PageControl.MappingGridConfig.SetupMappingRow(subDevice.Connectors[0]);
            }

            PageControl.MappingGridConfig.ProjectHandle = metaDevice.ProjectHandle;
            PageControl.MappingGridConfig.ParentObjectId = metaDevice.ObjectGuid;

            // Replays the current selection through the selection handler. The device grid is then
            // rebuilt for the selected child, or cleared when no child is found at that index.
            int selectedIndex = PageControl.MappingGridConfig.SelectedIndex;
            ModbusClientPage_MappingsGridSelectedIndexChanged(this, new MappingGridEventArgs(MappingCommand.SelectedIndexChanging, selectedIndex));

            Loading = false;
        }

        /// <summary>
        /// Narrows the module choices by parent. Under a module identification the "4" entry is
        /// removed; under any other parent the list is cut down to that single entry. The copy is
        /// taken before Clear so the "4" value can still be read, and if there is no "4" key the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        protected override void FilterModuleList(System.Collections.Generic.Dictionary<string, string> modules, IDeviceObject parentDevice)
        {
            if (parentDevice.DeviceIdentification is _3S.ElreVia.Core.Device.IModuleIdentification)
            {
                modules.Remove("4");
            }
            else
            {
                System.Collections.Generic.Dictionary<string, string> newModules = new System.Collections.Generic.Dictionary<string, string>(modules);
                modules.Clear();
                modules.Add("4", newModules["4"]);
            }
        }

        /// <summary>
        /// For each configuration that contains the device, its mapping entry decides the dialog. A
        /// null mapping ends the method at once, Modbus devices get the device dialog, and other
        /// mappings get the request mapping dialog.
        /// </summary>
        protected override void OpenEditDialogForDevice(IDeviceObject device, bool? isRead, bool editMode)
        {
            int projectHandle = device.MetaObject.ProjectHandle;
            System.Guid deviceId = device.MetaObject.ObjectGuid;
            System.Collections.Generic.ICollection<Configuration> configs = Configuration.FindConfigurationsForDevice(deviceId, projectHandle, null);
            foreach (Configuration config in configs)
            {
                Evsatro.Devices.DeviceData.Modules.Modbus.ModbusMappingData mapping = config.GetDevice(deviceId) as ModbusMappingData;
                if (mapping == null)
                    return;
                if (mapping.IsModbusDevice)
                {
                    // The second argument is the mapping count divided by 8 using integer
                    // division, so 64 gives 8 and 10 gives 1.
                    using (Evsatro.Forms.ModulePages.Modbus.EditModbusDeviceForm form = new Evsatro.Forms.ModulePages.Modbus.EditModbusDeviceForm(device.MetaObject.Name, _numMappingsForDevice / 8))
                    {
                        form.RequestFormattedLabelText += OnRequestFormattedLabelText;
                        form.AdvancedButtonClick += (sender, e) => OnAdvancedButtonClick(projectHandle, deviceId);

                        form.ValidateInstanceName += (deviceName) =>
                        {
                            bool valid = mapping.DeviceObject.CheckName(deviceName);
                            // A name ending in an underscore is rejected. An empty name is
                            // rejected as well.
                            bool trailingUnderscore = deviceName.Length > 0 && deviceName[deviceName.Length - 1] == '_';
                            return valid && deviceName.Length > 0 && !trailingUnderscore;
                        };

                        // A name counts as unique when it equals the current name ignoring case,
                        // so a change of capitalisation alone passes. It also counts as unique
                        // when the device helper reports it unique in the project.
                        form.CheckUniqueInstanceName += (deviceName) => 
                        {
                            bool newNameValidation = (mapping.MetaObject.Name.Equals(deviceName, System.StringComparison.OrdinalIgnoreCase)
                    || CoDeSysDeviceHelper.CheckUniqueIdentifier(projectHandle, deviceName));
                            return newNameValidation;
                        };

                        form.Reload(mapping.ChildConnector);
                        if (IsLoggedIn)
                            form.SetReadOnlyForm();

                        if (form.ShowDialog(_3S.ElreVia.Core.SystemInstances.FrameForm) != System.Windows.Forms.DialogResult.OK)
                            return;

                        // A modifiable copy is requested before the dialog values are written into
                        // the child connector and saved.
                        mapping.GetModifyableCopy();
                        form.Save(mapping.ChildConnector);
                        mapping.Save();

                        // The rename runs only when the name actually changed, compared
                        // case-sensitively, and only after the other settings are saved.
                        if (!mapping.DeviceName.Equals(form.DeviceName, System.StringComparison.Ordinal))
                        {
                            bool renameFailed = false; 
                            _3S.ElreVia.Core.Objects.IUndoManager4 undoManager = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetUndoManager(projectHandle) as _3S.ElreVia.Core.Objects.IUndoManager4;
                            System.Collections.Generic.List<ModbusMappingData> mappings = mapping.GetMappings(false);
                            // Child mappings take their names from the parent. When there are
                            // children, the renames are grouped into one compound undo step. If
                            // the new name clashes, that step is closed and then removed from the
                            // undo history. With no children, no compound step is opened.
                            if (mappings.Count > 0) 
                                undoManager.BeginCompoundAction("Rename Modbus device and children");
                            try
                            {
                                mapping.Rename(form.DeviceName);

                                foreach (ModbusMappingData child in mappings)
                                    child.AdjustNameAccordingToParent();
                            }
                            catch (_3S.ElreVia.Core.Objects.ObjectNameNotUniqueException error)
                            {
                                Evsatro.Utilities.VeltebexMessageBox.ShowError(error.Message);
                                renameFailed = true;
                            }
                            finally
                            {
                                if (mappings.Count > 0)
                                {
                                    undoManager.EndCompoundAction();
                                    if (renameFailed)
                                        undoManager.RemoveLastAction();
                                }
                            }
                        }
                    }
                }
                else
                {
                    OpenEditRequestMapping(device, isRead, editMode);
                    // Outside edit mode, only the last step added by the request mapping dialog is
                    // removed from the undo history.
                    if (!editMode)
                    {
                        _3S.ElreVia.Core.Objects.IUndoManager undoMgr = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetUndoManager(projectHandle);
                        if (undoMgr.CanUndo)
                            ((_3S.ElreVia.Core.Objects.IUndoManager4)undoMgr).RemoveLastAction();
                    }
                }
            }
        }

        /// <summary>
        /// Picks the data class by the temporary module's Id. 1026 F002 and 1026 F004 each have
        /// their own class, and any other Id leaves the mapping count unchanged.
        /// </summary>
        protected void SetupCommonMultiGridColumnHeaders()
        {
            ModbusDataBase mappingData = null;
            switch (_dummyDeviceModule.DeviceIdentification.Id)
            {
                case "1026 F002":
                    mappingData = new ModbusTcpClientData(_dummyDeviceModule);
                    break;
                case "1026 F004":
                    mappingData = new ModbusRtuMasterData(_dummyDeviceModule);
                    break;
            }
            if (mappingData != null)
            {
                _numMappingsForDevice = mappingData.MaxChildCount;
            }
        }

        /// <summary>
        /// Opens the advanced settings dialog for the device as read from the object manager. For a
        /// 1026 F002 device when IsRtuViaTcp holds, connector parameter 5 is set to "1" and the IP
        /// address field is made read-only. On OK, the values are saved into a modifiable copy from
        /// the object manager and stored back with SetObject.
        /// </summary>
        private void OnAdvancedButtonClick(int projectHandle, System.Guid deviceId)
        {
            _3S.ElreVia.DeviceObject.IDeviceObject device = (_3S.ElreVia.DeviceObject.IDeviceObject)_3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, deviceId).Object;
            using (Evsatro.Forms.ModulePages.Modbus.ModbusDeviceAdvancedSettingsForm form = new Evsatro.Forms.ModulePages.Modbus.ModbusDeviceAdvancedSettingsForm())
            {
                _3S.ElreVia.DeviceObject.IConnector connector = device.Connectors[0];
                bool ipAddressReadonly = false;

                if (device.DeviceIdentification.Id == "1026 F002"
                     && this.IsRtuViaTcp())
                {
                    Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(5L, connector).Value = "1";
                    ipAddressReadonly = true;
                }

                form.Reload(connector, ipAddressReadonly);
                if (IsLoggedIn)
                    form.SetReadOnlyForm();

                if (form.ShowDialog(_3S.ElreVia.Core.SystemInstances.FrameForm) != System.Windows.Forms.DialogResult.OK)
                    return;

                _3S.ElreVia.DeviceObject.IDeviceObject deviceObject = (_3S.ElreVia.DeviceObject.IDeviceObject)_3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToModify(device.MetaObject).Object;
                form.Save(deviceObject.Connectors[0]);
                _3S.ElreVia.Core.SystemInstances.ObjectMgr.SetObject(deviceObject.MetaObject, true, null);
            }
        }


        /// <summary>
        /// Formats only the "DisablingMapping" label and leaves e.Text unchanged for every other
        /// Id. It builds an output bit range starting from the spinner's value, with the mapping
        /// count as its length, and turns that range into text.
        /// </summary>
        private void OnRequestFormattedLabelText(object sender, Evsatro.Forms.EditMappingFormLabelFormatEventArgs e)
        {
            string id = e.Id;
            if (id == "DisablingMapping")
            {
                System.Windows.Forms.NumericUpDown mappingIndex = e.State as System.Windows.Forms.NumericUpDown;
                IecVariableRange range = new IecVariableRange(new IecVariable('Q', 'X', (int)mappingIndex.Value, 0), _numMappingsForDevice);
                e.Text = Evsatro.Utilities.UsedRange.CreateText(range);
            }
        }

        /* Event Handlers */
        private void ModbusClientPage_MappingsGridSelectedIndexChanged(object sender, Evsatro.Forms.Grids.MappingGridEventArgs e)
        {
            // Shows the selected child's sub-objects in the device grid. The child's parameter 8
            // sets the row count and must hold an integer in invariant format, otherwise int.Parse
            // throws. One row is then filled per sub-object from its first connector. With no
            // child at the index, the name is cleared and the grid gets -1 rows.
            _3S.ElreVia.DeviceObject.IDeviceObject subdevice = GetDeviceInstanceAt(e.Index);

            if (null != subdevice)
            {
                PageControl.SetDeviceMappingInstanceName(subdevice.MetaObject.Name);

                _3S.ElreVia.DeviceObject.IParameter6 parameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetParameter(8L, subdevice, subdevice.DeviceIdentification.Type);
                PageControl.DeviceMappingGridConfig.InitRows(int.Parse(parameter.Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture));
                PageControl.DeviceMappingGridConfig.ProjectHandle = subdevice.MetaObject.ProjectHandle;
                PageControl.DeviceMappingGridConfig.ParentObjectId = subdevice.MetaObject.ObjectGuid;

                foreach (System.Guid guid in subdevice.MetaObject.SubObjectGuids)
                {
                    _3S.ElreVia.Core.Objects.IMetaObject metaSubDevice = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToRead(subdevice.MetaObject.ProjectHandle, guid);
                    _3S.ElreVia.DeviceObject.IDeviceObject subsubdevice = metaSubDevice.Object as _3S.ElreVia.DeviceObject.IDeviceObject;
                    PageControl.DeviceMappingGridConfig.SetupMappingRow(subsubdevice.Connectors[0]);
                }
                PageControl.DeviceMappingGridConfig.UpdateStateButtons();
            }
            else
            {
                PageControl.SetDeviceMappingInstanceName(string.Empty);
                PageControl.DeviceMappingGridConfig.InitRows(-1);
            }
        }
    }
}
