/*
 * Backs a Modbus connector editor page. It wires a ModbusPageControl's events to handlers that
 * add, edit and remove mapping sub-devices, open the request, mapping, filter and
 * advanced-settings dialogs, and keep the grid in step with the object manager. Reload fills the
 * mapping grid from the connector device's sub-objects while _loading is set, so ControlUpdated,
 * which saves and reloads the editor on every control change, ignores changes made during loading.
 * Grid handlers, the add path and EditMappingProperties store a project handle and object id in
 * two static fields, which FindSubModule, GetDeviceInstanceAt and the filter dialog read later;
 * every page instance shares them. While the application is logged in, adds return early and
 * dialogs switch to read-only.
 */
#region ***** Imports *****
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Views;
using CodeBase.Guids;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ObjectsWin;

using Evsatro.DiagramEditor.Communication;
using Evsatro.DiagramEditor.Commands;

using Evsatro.Forms;
using Evsatro.Forms.Grids;
using Evsatro.Forms.ModulePages;
using Evsatro.Forms.ModulePages.Modbus;

using Evsatro.Resources;

using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;

using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.Modbus;

using CodeObject;
#endregion

namespace Evsatro.DiagramEditor.ModulePages {
    /// <summary>
    /// Base class for Modbus common page
    /// </summary>
    public abstract class ModbusCommonPage : IEditorPage3, IConnectorConfigPage {
        /// <summary>
        /// Protected parameter ids available to derived pages; the lookups in this class pass
        /// literal ids such as 2L, 3L and 4L instead.
        /// </summary>
        protected const int ParameterIndex = 1; 
        protected const int ParameterDestinationIp = 3;
        protected const int ParameterTcpPort = 4;
        /// <summary>
        /// Set by SetupSingleGridColumnHeaders, which reads the grid header names from this
        /// module's first connector; derived pages can read it too.
        /// </summary>
        protected IDeviceObject _dummyModule;

        /// <summary>
        /// Adding from the mapping grid is refused with an error once the parent object has exactly
        /// this many sub-objects.
        /// </summary>
        private const int devicesModbusLimit = 64;
        /// <summary>
        /// Static, so shared by every page instance. The device grid's Edit and Remove,
        /// HandleAddModuleCommand and EditMappingProperties write it together with objectId;
        /// FindSubModule, GetDeviceInstanceAt and OnFilterButtonClick read them.
        /// EditMappingProperties points both at the module being edited, which is what
        /// OnFilterButtonClick reads while that dialog is open.
        /// </summary>
        private static int projectHandle;
        private static Guid objectId;
        /// <summary>
        /// Supplies the editor frame used to reach the associated device and connector, and
        /// receives the Save and Reload calls that refresh the page.
        /// </summary>
        private IConnectorEditor _editor;
        private ModbusPageControl _control;
        /// <summary>
        /// True while Reload fills the control; ControlUpdated does nothing while it is set, so
        /// filling the control does not start another save and reload cycle.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Online login and logout handlers are bound only on the first Reload; Dispose unbinds
        /// them.
        /// </summary>
        private bool _isFirstReload;
        /// <summary>
        /// Number of grid rows. It is set by InitNumMappings and used by Reload to size the rows
        /// and by the "DisableMappings" label as the length of its bit range.
        /// </summary>
        private int _numMappings;

        #region IEditorPage
        public abstract string PageIdentifier { get; }

        public abstract string PageName { get; }

        /// <summary>
        /// Subscribes to the control's dirty, grid-button, advanced-button, label-format and
        /// button-enable events, and to the global ObjectModified event. Binding to the online
        /// application waits for the first Reload.
        /// </summary>
        protected ModbusCommonPage(IConnectorEditor editor, ModbusPageControl control) {
            _editor = editor;
            _control = control;
            
            _control.Dirty += ControlUpdated;
            _control.MappingGridConfig.CommandButtonsClick += OnMappingGridButtonClick;
            _control.DeviceMappingGridConfig.CommandButtonsClick += OnDeviceMappingGridButtonClick;
            _control.AdvancedButtonClick += OnAdvancedButtonClick;
            _control.RequestFormattedLabelText += OnRequestFormattedLabelText;
            _control.QueryButtonsEnabled += this.OnQueryButtonsEnabled;
            _isFirstReload = true;

            // This is a global subscription, so the page is notified of every modified object;
            // OnObjectModified filters them. Dispose removes it.
            AP.Deps.ObjectMgr.ObjectModified += OnObjectModified;
        }

        public Control Control {
            get {
                return _control;
            }
        }

        public Icon Icon {
            get {
                return null;
            }
        }

        /// <summary>
        /// Unbinds the global ObjectModified handler and the online login and logout handlers.
        /// SetupOnlineEvents resolves the device through the editor frame again to find the same
        /// online application.
        /// </summary>
        public void Dispose() {
            AP.Deps.ObjectMgr.ObjectModified -= OnObjectModified;
            SetupOnlineEvents(false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Order matters. The loading flag is raised first, online events are bound once, the start
        /// address is set up, rows are allocated, one row is filled per sub-object, and the project
        /// handle and parent id are stored for later use by IsRtuViaTcp. The flag is cleared at the
        /// end.
        /// </summary>
        public virtual void Reload(IConnector connector) {
            _loading = true;
            if (_isFirstReload) {
                SetupOnlineEvents(true);
            }
            // Connector parameter 2 backs the start address field; Save writes the field's value
            // back to the same parameter.
            IParameter6 startAddressParameter = ParameterHelper.GetConnectorParameter(2L, connector);
            _control.SetupStartAddress(startAddressParameter);
            // Rows are sized from _numMappings, which stays 0 until a derived page calls
            // InitNumMappings.
            _control.MappingGridConfig.InitRows(_numMappings);

            IMetaObject metaObject = connector.GetDeviceObject().MetaObject;
            // Each sub-object is read through the object manager, and its first connector fills
            // one mapping row.
            foreach (Guid guid in metaObject.SubObjectGuids) {
                IDeviceObject device = AP.Deps.ObjectMgr.GetObjectToRead(metaObject.ProjectHandle, guid).Object as IDeviceObject;
                _control.MappingGridConfig.SetupMappingRow(device.Connectors[0]);
            }
            // Stored on the grid config so IsRtuViaTcp can later read the parent device back from
            // the object manager.
            _control.MappingGridConfig.ProjectHandle = metaObject.ProjectHandle;
            _control.MappingGridConfig.ParentObjectId = metaObject.ObjectGuid;
            _isFirstReload = false;
            _loading = false;
        }

        /// <summary>
        /// If LookingForCompareDiffView throws CancelledByUserException, the error message is shown
        /// and the start address is not written to connector parameter 2.
        /// </summary>
        public virtual void Save(IConnector connector) {
            try {
                CompareDiffHelper.LookingForCompareDiffView();
                IDataElement startAddress = ParameterHelper.GetConnectorParameter(2L, connector);
                startAddress.Value = _control.StartAddressValue;
            }
            catch (CancelledByUserException e) {
                AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }

        /// <summary>
        /// Only undo and redo can be enabled, according to the primary project's undo manager. Any
        /// other command, or having no primary project, gives false.
        /// </summary>
        public bool CanExecuteStandardCommand(Guid commandGuid) {
            if (commandGuid.Equals(CommandGuids.EditUndoCommandGuid) || commandGuid.Equals(DiagramEditorWrapper.RedoCommandGuid)) {
                var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
                if (primaryProject != null) {
                    int projectHandle = primaryProject.Handle;
                    var undoManager = AP.Deps.ObjectMgr.GetUndoManager(projectHandle);
                    if (commandGuid.Equals(CommandGuids.EditUndoCommandGuid)) {
                        return undoManager.CanUndo;
                    } else if (commandGuid.Equals(DiagramEditorWrapper.RedoCommandGuid)) {
                        return undoManager.CanRedo;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Acts on the primary project's undo manager. Guids other than undo and redo are ignored,
        /// and nothing happens without a primary project.
        /// </summary>
        public void ExecuteStandardCommand(Guid commandGuid) {
            var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
            if (primaryProject != null) {
                int projectHandle = primaryProject.Handle;
                var undoManager = AP.Deps.ObjectMgr.GetUndoManager(projectHandle);
                if (commandGuid.Equals(CommandGuids.EditUndoCommandGuid)) {
                    undoManager.Undo();
                } else if (commandGuid.Equals(DiagramEditorWrapper.RedoCommandGuid)) {
                    undoManager.Redo();
                }
            }
        }

        /// <summary>
        /// Position is a key into MessageStore. A position of 0 or a length of -1, the values
        /// GetSelection reports, means there is nothing to select. A stored object is handed to
        /// OnSelect.
        /// </summary>
        public void Select(long position, int length) {
            if ((position != 0) && (length != -1)) {
                object data = MessageStore.GetMessageObject(position);
                if (data != null) {
                    OnSelect(data);
                }
            }
        }

        /// <summary>
        /// Marking is not supported; Mark and UnmarkAll have empty bodies.
        /// </summary>
        public void Mark(long position, int length, object tag) {
        }

        public void UnmarkAll(object tag) {
        }

        /// <summary>
        /// Always reports no selection (position 0, length -1), which Select treats as nothing to
        /// select.
        /// </summary>
        public void GetSelection(out long position, out short offset, out int length) {
            position = 0;
            offset = 0;
            length = -1;
        }
        #endregion

        #region Properties
        /// <summary>
        /// True only when the primary project has a non-empty active application and the online
        /// manager reports that application as logged in. An InvalidProjectHandleException is
        /// swallowed and gives false. The value decides whether adds are blocked and dialogs are
        /// read-only.
        /// </summary>
        protected static bool IsLoggedIn {
            get {
                try {
                    var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
                    if ((primaryProject != null) && (primaryProject.ActiveApplication != Guid.Empty)) {
                        return AP.Deps.OnlineMgr.GetApplication(primaryProject.ActiveApplication).IsLoggedIn;
                    }
                }
                catch (InvalidProjectHandleException) {
                }
                return false;
            }
        }

        protected ModbusPageControl PageControl {
            get {
                return _control;
            }
        }

        protected IConnectorEditor Editor {
            get {
                return _editor;
            }
        }

        /// <summary>
        /// The setter lets derived pages suppress ControlUpdated while they fill their own parts of
        /// the control.
        /// </summary>
        protected bool Loading {
            get {
                return _loading;
            }
            set {
                _loading = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Attaches the static label and validation handlers to one request tab and sets its
        /// location, IEC size, mode and data type. Handlers are added with +=, so configuring the
        /// same data twice attaches them twice. The mask tab gets the AND/OR mask label instead of
        /// the used-range label.
        /// </summary>
        protected static void ConfigEditData(EditMappingData data, ModbusDataType dataType, bool isMaskData, bool isRead, bool editMode) {
            data.UpdateDataAddressRangeLabel += UpdateDataSizeUsedRange;
            if (isMaskData) {
                data.UpdateIecAddressExtraInfoLabel += UpdateStartAddressMaskAddress;
            }
            else {
                data.UpdateIecAddressExtraInfoLabel += UpdateStartAddressUsedRange;
            }
            data.ValidateIecAddress += ValidateIecAddress;
            // ValidateIecAddress compares this location with the one parsed from the typed IEC
            // address.
            data.Location = isRead ? 'I' : 'Q';
            data.UseIecVarSize = ModbusHelper.GetIecSizeToModbusDataType(dataType);
            data.EditMode = editMode;
            // Only a read request in edit mode records a read (of holding registers) as the
            // previous function; every other case records a write.
            if (isRead && editMode)
                data.OldModbusFunction = ModbusFunctionType.Read;
            else
                data.OldModbusFunction = ModbusFunctionType.Write;
            data.DataType = dataType;
            // When focus leaves the IEC address box, the parsed text is copied into the numeric
            // value as address plus bit/10, capped at the control's Maximum. For example, address
            // 4 bit 3 gives 4.3, and a non-bit address 4 gives 4. Text that does not parse leaves
            // the value unchanged.
            data.IecVariableAddress.Leave += (sender, args) => {
                IecVariable iecVar;
                if (IecVariable.TryParse(data.IecVariableValue, out iecVar)) {
                    decimal value = iecVar.Address + (iecVar.IsBit ? iecVar.Bit / 10.0M : 0);
                    if (value < data.IecVariableAddress.Maximum) {
                        data.IecVariableAddress.Value = value;
                    }
                    else {
                        data.IecVariableAddress.Value = data.IecVariableAddress.Maximum;
                    }
                }
            };
        }
        
        /// <summary>
        /// Word-based range label, used by EditMappingProperties for holding and input registers.
        /// </summary>
        private static void OnRequestFormattedRangeLabel(object sender, EditMappingFormLabelFormatEventArgs e) {
            FormatLabelText(sender, e, false);
        }

        /// <summary>
        /// Byte-label variant, used for coils and input status; it makes the start-address range a
        /// bit range.
        /// </summary>
        private static void OnRequestFormattedRangeByteLabel(object sender, EditMappingFormLabelFormatEventArgs e) {
            FormatLabelText(sender, e, true);
        }

        /// <summary>
        /// Dispatches on the label id. Ids other than the two handled leave e.Text unchanged, and
        /// isByteLabel only affects the start-address label.
        /// </summary>
        private static void FormatLabelText(object sender, EditMappingFormLabelFormatEventArgs e, bool isByteLabel) {
            EditMappingForm form = sender as EditMappingForm;
            switch (e.Id) {
                case "DataSizeUsedRange":
                    e.Text = UpdateDataSizeUsedRange(form);
                    break;
                case "StartAddressUsedRange":
                    e.Text = UpdateStartAddressUsedRange(form, isByteLabel);
                    break;
            }
        }

        /// <summary>
        /// Keeps the last address within MaxDataStartAddress by moving the start down. For example,
        /// with max 100, size 10 and start 95, the end would be 104, so the start becomes 91 and
        /// the range is 91 to 100. When the start field is disabled, no clamping is done.
        /// </summary>
        private static void UpdateDataSizeUsedRange(object sender, FormatTextEventArgs args) {
            EditMappingData data = (EditMappingData)sender;
            if (data.DataStartAddress.Enabled) {
                if (data.DataStartAddress.Value + data.DataSize.Value - 1M > data.MaxDataStartAddress) {
                    data.DataStartAddress.Value = data.MaxDataStartAddress - data.DataSize.Value + 1;
                }
            }
            args.Text = UsedRange.CreateText(data.DataStartAddress.Value, data.DataStartAddress.Value + data.DataSize.Value - 1);
        }

        /// <summary>
        /// Builds the IEC range from the parsed address and the data size. Both a parse failure and
        /// an ArgumentException from building the text show the same IEC error string.
        /// </summary>
        private static void UpdateStartAddressUsedRange(object sender, FormatTextEventArgs args) {
            EditMappingData data = (EditMappingData)sender;
            IecVariable iecVar;
            if (IecVariable.TryParse(data.IecVariableValue, out iecVar)) {
                int size = (int)data.DataSize.Value;
                IecVariableRange range = new IecVariableRange(iecVar, size);
                try {
                    args.Text = UsedRange.CreateText(range);
                }
                catch (ArgumentException) {
                    args.Text = Strings.EditMappingtData_IECError;
                }
            }
            else {
                args.Text = Strings.EditMappingtData_IECError;
            }
        }

        /// <summary>
        /// Shows the AND mask at the parsed address and the OR mask at the next address (iecVar +
        /// 1). In the format string, {0} and {2} pair the AND label with iecVar, and {1} and {3}
        /// pair the OR label with iecVarMask. If one cannot be added, the IEC error string is
        /// shown.
        /// </summary>
        private static void UpdateStartAddressMaskAddress(object sender, FormatTextEventArgs args) {
            IecVariable iecVar;
            if (IecVariable.TryParse(((EditMappingData)sender).IecVariableValue, out iecVar)) {
                if (iecVar.CanAdd(1)) {
                    IecVariable iecVarMask = iecVar + 1;
                    args.Text = string.Format(CultureInfo.InvariantCulture, "{0}: {2}\n{1}: {3}", Strings.ModbusCommonPage_AndMask, 
                                              Strings.ModbusCommonPage_OrMask, iecVar, iecVarMask);
                } else {
                    args.Text = Strings.EditMappingtData_IECError;
                }
                
            }
            else {
                args.Text = Strings.EditMappingtData_IECError;
            } 
        }

        /// <summary>
        /// Size and location are checked only when UseIecVarSize is set. A location mismatch
        /// overwrites any size message, so only one message is reported. When parsing fails, errMsg
        /// keeps whatever TryParse returned. An unknown size or location character throws
        /// InvalidOperationException.
        /// </summary>
        private static void ValidateIecAddress(object sender, ValidateEventArgs args) {
            EditMappingData data = (EditMappingData)sender;
            string errMsg = string.Empty;
            IecVariable iecAddress;
            if (IecVariable.TryParse(data.IecVariableValue, out iecAddress, out errMsg)) {
                // Verify whether bit size matches
                if (data.UseIecVarSize != 0) {
                    if (data.UseIecVarSize != iecAddress.Size) {
                        string desiredSize = null;
                        switch (data.UseIecVarSize) {
                            case 'X': desiredSize = "bit"; break;
                            case 'B': desiredSize = "byte"; break;
                            case 'W': desiredSize = "word"; break;
                            case 'D': desiredSize = "dword"; break;
                            default: throw new InvalidOperationException("Unknown bit size: " + data.UseIecVarSize);
                        }
                        errMsg = string.Format(CultureInfo.InvariantCulture, Strings.EditMappingtData_MustBeSpecificSize, (object)iecAddress, desiredSize);
                    }
                    if (data.Location != iecAddress.Location) {
                        string desiredLocation = null;
                        switch (data.Location) {
                            case 'M': desiredLocation = "memory"; break;
                            case 'I': desiredLocation = "input"; break;
                            case 'Q': desiredLocation = "output"; break;
                            default: throw new InvalidOperationException("Unknown bit location: " + data.UseIecVarSize);
                        }
                        errMsg = string.Format(CultureInfo.InvariantCulture, Strings.EditMappingtData_MustBeSpecificSize, (object)iecAddress, desiredLocation);
                    }
                }
                
                
            }
            args.ErrorMessage = errMsg;
        }

        /// <summary>
        /// Same clamping as the EditMappingData overload, but applied to the EditMappingForm; it
        /// returns the label text instead of setting event args.
        /// </summary>
        private static string UpdateDataSizeUsedRange(EditMappingForm form) {
            if (form.DataStartAddress.Enabled) {
                if (form.DataStartAddress.Value + form.DataSize.Value - 1M > form.MaxDataStartAddress) {
                    form.DataStartAddress.Value = form.MaxDataStartAddress - form.DataSize.Value + 1;
                }
            }
            return UsedRange.CreateText(form.DataStartAddress.Value, form.DataStartAddress.Value + form.DataSize.Value - 1);
        }

        /// <summary>
        /// The byte label builds a bit range that starts at bit 0 of the start address, with
        /// DataSize elements; the other label builds a word range. For example, start 10 and size 3
        /// covers three words from 10. Both use location 'Q'.
        /// </summary>
        private static string UpdateStartAddressUsedRange(EditMappingForm form, bool isByteLabel) {
            IecVariableRange range;
            if (isByteLabel) {
                range = new IecVariableRange(new IecVariable('Q', 'X', Convert.ToInt32(form.StartAddress.Value), 0, false), Convert.ToInt32(form.DataSize.Value));
            }
            else {
                range = new IecVariableRange('Q', 'W', Convert.ToInt32(form.StartAddress.Value), Convert.ToInt32(form.DataSize.Value));
            }
            return UsedRange.CreateText(range);
        }

        /// <summary>
        /// Finds the application that owns the device's parent and binds or unbinds the login and
        /// logout handlers on its online application. If no application is found, nothing is bound
        /// or unbound.
        /// </summary>
        private void SetupOnlineEvents(bool bind) {
            IDeviceObject device = _editor.ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            IMetaObjectStub application = Finder.GetApplicationFrom(Stubber.ToStub(device.MetaObject.ProjectHandle, device.MetaObject.ParentObjectGuid));
            if (application == null) {
                return;
            }
            IOnlineApplication16 onlineApplication = CommunicationServices.GetOnlineApplication(application);
            if (bind) {
                onlineApplication.AfterApplicationLogin += ModbusCommonPage_AfterApplicationLogin;
                onlineApplication.AfterApplicationLogout += ModbusCommonPage_AfterApplicationLogout;
            } else {
                onlineApplication.AfterApplicationLogin -= ModbusCommonPage_AfterApplicationLogin;
                onlineApplication.AfterApplicationLogout -= ModbusCommonPage_AfterApplicationLogout;
            }
        }

        /// <summary>
        /// Login and logout both refresh the button state, because IsLoggedIn decides whether
        /// editing is allowed.
        /// </summary>
        private void ModbusCommonPage_AfterApplicationLogout(object sender, OnlineEventArgs e) {
            _control.UpdateStateButtons();
        }

        private void ModbusCommonPage_AfterApplicationLogin(object sender, OnlineEventArgs e) {
            _control.UpdateStateButtons();
        }

        /// <summary>
        /// For each configuration containing the device, this prepares the read, write and
        /// mask-write tabs, loads the mapping and shows the dialog. Cancel restores the function
        /// combo and, when not in edit mode, removes the just-added module; the return also skips
        /// any remaining configurations. OK writes the form into a modifiable copy and saves it.
        /// </summary>
        protected void OpenEditRequestMapping(IDeviceObject device, bool? isRead, bool editMode) {
            using (EditRequestForm form = new EditRequestForm()) {
                int projectHandle = device.MetaObject.ProjectHandle;
                Guid objectId = device.MetaObject.ObjectGuid;
                List<Configuration> configurations = new List<Configuration>(Configuration.FindConfigurationsForDevice(objectId, projectHandle));
                foreach (Configuration configuration in configurations) {
                    ModbusMappingData mapping = configuration.GetDevice(objectId) as ModbusMappingData;
                    if (mapping != null) {
                        ConfigEditData(form.ReadRequestData, mapping.DataType, false, true, editMode);
                        ConfigEditData(form.WriteRequestData, mapping.DataType, false, false, editMode);
                        ConfigEditData(form.MaskWriteRequestData, mapping.DataType, true, false, editMode);
                        form.Reload(mapping);
                        if (isRead.HasValue) { 
                            form.SetActiveTab(isRead.Value);
                        }
                        if (IsLoggedIn) {
                            form.SetReadOnlyForm();
                        }
                        // The function selection is captured before the dialog opens so that
                        // cancelling can put it back.
                        int indexInput = form.functionTypeCombo.SelectedIndex;
                        // Looked up before the dialog opens, with forceLoadFromObjectMgr true, so
                        // the parent comes from the static projectHandle and objectId.
                        IDeviceObject moduleNew = FindSubModule(mapping.MappingIndex, true);
                        if (form.ShowDialog(AP.Deps.FrameForm) != DialogResult.OK) {
                            form.functionTypeCombo.SelectedIndex = indexInput;
                            if (!editMode)
                                RemoveModule(moduleNew);
                            return;
                        }
                        // The mapping is switched to a modifiable copy before form.Save writes
                        // into it and mapping.Save commits it.
                        mapping.GetModifyableCopy();
                        form.Save(mapping);
                        mapping.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Data is either a Guid, or an object array of a Guid and a bool that picks the read or
        /// write tab. Any other type leaves Guid.Empty for the lookup. The device is read from the
        /// primary project.
        /// </summary>
        protected virtual void OnSelect(object data) {
            Guid guid = Guid.Empty;
            bool? isRead = null;
            if (typeof(Guid).IsAssignableFrom(data.GetType())) {
                guid = (Guid)data;
            } else if (typeof(object[]).IsAssignableFrom(data.GetType())) {
                object[] args = data as object[];
                guid = (Guid)args[0];
                isRead = (bool)args[1];
            }
            
            IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, guid);
            IDeviceObject device = metaObject.Object as IDeviceObject;
            OpenEditDialogForDevice(device, isRead);
        }

        /// <summary>
        /// Derived pages call this before Reload so that InitRows receives the right row count.
        /// </summary>
        protected void InitNumMappings(int numMappings) {
            _numMappings = numMappings;
            _control.InitMappingsGrid(numMappings);
        }

        /// <summary>
        /// Returns null for index -1 and for an index at or beyond the number of sub-objects; with
        /// 3 sub-objects, index 3 gives null. The parent comes from the static fields when there is
        /// no editor frame. Sub-objects are matched by their Index rather than by position.
        /// </summary>
        protected IDeviceObject GetDeviceInstanceAt(int index) {
            if (index == -1) return null;

            IDeviceObject parentDevice;
            if (_editor.ConnectorEditorFrame == null) {
                parentDevice = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object as IDeviceObject;
            } else {
                parentDevice = _editor.ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            }

            if (index >= parentDevice.MetaObject.SubObjectGuids.Length) return null;

            var subObjects = new List<IMetaObject>();
            foreach (Guid subObjectGuid in parentDevice.MetaObject.SubObjectGuids) {
                subObjects.Add(AP.Deps.ObjectMgr.GetObjectToRead(parentDevice.MetaObject.ProjectHandle, subObjectGuid));
            }

            int pos = 0;
            for (int i = 0; i < subObjects.Count; i++) {
                if (subObjects[i].Index == index) {
                    pos = i;
                    break;
                }
            }
            if (subObjects[pos] == null) return null;

            return subObjects[pos].Object as IDeviceObject;
        }

        /// <summary>
        /// Adds five columns: parameter 1 with an empty header, the device-name type column,
        /// parameters 2 and 3, and parameter 4 shown through the IEC variable mapping value. Header
        /// names then come from the first connector of a module created with these identifiers.
        /// </summary>
        protected void SetupSingleGridColumnHeaders(int category, IDeviceIdentification deviceIdentification) {
            IMappingGridConfig gridConfig = _control.MappingGridConfig;
            gridConfig.AddColumn(new ParameterColumn(1L, string.Empty));
            gridConfig.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnType, ParameterColumn.GetDeviceNameColumnValue));
            gridConfig.AddColumn(new ParameterColumn(2L));
            gridConfig.AddColumn(new ParameterColumn(3L));
            gridConfig.AddColumn(new ParameterColumn(4L, ParameterColumn.GetIecVarMappingColumnValue));

            _dummyModule = CoDeSysDeviceHelper.CreateModule(category.ToString(CultureInfo.InvariantCulture),
                                                            deviceIdentification.Id,
                                                            deviceIdentification.Version,
                                                            "0");
            gridConfig.LoadHeaderNames(_dummyModule.Connectors[0]);
        }

        /// <summary>
        /// Hook for derived pages to remove entries from the module-id-to-name dictionary before
        /// the add dialog. The base version leaves it unchanged.
        /// </summary>
        protected virtual void FilterModuleList(Dictionary<string, string> modules, IDeviceObject parentDevice){
        }

        /// <summary>
        /// Routing by device id and DeviceInfo.Name. For the two ids checked, a device not named
        /// ModbusHelper.MODBUSDevice opens the request mapping dialog in edit mode with the
        /// requested tab, and one named so goes through the three-argument overload. Every other
        /// device opens the mapping properties.
        /// </summary>
        protected virtual void OpenEditDialogForDevice(IDeviceObject device, bool? isRead) {
            string deviceId = device.DeviceIdentification.Id;
            bool isModbusTcpClient = deviceId == "1026 F004";
            bool isModbusRtuClient = deviceId == "1026 F002";

            if ((isModbusTcpClient | isModbusRtuClient) && device.DeviceInfo.Name != ModbusHelper.MODBUSDevice) {
                OpenEditRequestMapping(device, isRead, true);
                return;
            }

            if ((isModbusTcpClient | isModbusRtuClient) && device.DeviceInfo.Name == ModbusHelper.MODBUSDevice) {
                OpenEditDialogForDevice(device, null, true);
                return;
            }
            
            EditMappingProperties(device, true);
        }

        /// <summary>
        /// The base version opens the mapping properties. HandleEditModuleCommand calls this
        /// overload directly, so edits from the grid skip the routing in the two-argument version.
        /// </summary>
        protected virtual void OpenEditDialogForDevice(IDeviceObject device, bool? isRead, bool editMode) {
            EditMappingProperties(device, editMode);
        }

        /// <summary>
        /// Every Dirty event outside loading saves the editor and reloads it. Reload raises
        /// _loading, so events fired while reloading do not repeat the cycle.
        /// </summary>
        protected virtual void ControlUpdated(object sender, EventArgs e) {
            if (!_loading) {
                _editor.Save(true);
                _editor.Reload();
            }
        }

        /// <summary>
        /// Edit and Remove store the event's project handle and object id in the static fields
        /// first, because FindSubModule with forced loading reads the parent from them.
        /// HandleAddModuleCommand sets them itself. A cancelled compare view shows an error and
        /// runs no command.
        /// </summary>
        protected void OnDeviceMappingGridButtonClick(object sender, MappingGridEventArgs e) {
            try {
                CompareDiffHelper.LookingForCompareDiffView();
                switch (e.Command) {
                    case MappingCommand.Add:
                        HandleAddModuleCommand(e.Index, e.ProjectHandle, e.ObjectId, true);
                        break;
                    case MappingCommand.Edit:
                        projectHandle = e.ProjectHandle;
                        objectId = e.ObjectId;
                        HandleEditModuleCommand(e.Index, e.ProjectHandle, e.ObjectId, true, true);
                        break;
                    case MappingCommand.Remove:
                        projectHandle = e.ProjectHandle;
                        objectId = e.ObjectId;
                        HandleModuleRemovalCommand(e.Index, true);
                        break;
                }
            }
            catch (CancelledByUserException ex) {
                AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }

        /// <summary>
        /// Does nothing while logged in. A single remaining module is chosen without a dialog, and
        /// cancelling the choice creates nothing. The created mapping is added under the parent
        /// with a new guid and the chosen name. The edit dialog then opens with editMode false, so
        /// cancelling it removes the new module.
        /// </summary>
        protected void HandleAddModuleCommand(int index, int projectHandle, Guid objectId, bool forceLoadFromObjectMgr) {
            if (IsLoggedIn) {
                return;
            }

            using (AddMappingForm form = new AddMappingForm()) {
                IMetaObject parentObject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectId);
                IDeviceObject parentDevice = parentObject.Object as IDeviceObject;
                Dictionary<IModuleIdentification, string> modules = ModbusHelper.GetListOfPossibleMappings(parentDevice);
                Dictionary<string, string> modulesToString = new Dictionary<string, string>();
                foreach (var entry in modules) {
                    // Dictionary.Add throws ArgumentException if two identifications share a
                    // ModuleId.
                    modulesToString.Add(entry.Key.ModuleId, entry.Value);
                }
                FilterModuleList(modulesToString, parentDevice);
                string moduleId = null;
                // With exactly one candidate, for example after FilterModuleList leaves one entry,
                // that module id is used directly.
                if (modulesToString.Count == 1) {
                    moduleId = new List<string>(modulesToString.Keys)[0];
                } else {
                    form.SetupMappingList(modulesToString);
                    if (form.ShowDialog(AP.Deps.FrameForm) != DialogResult.OK)
                        return;

                    moduleId = form.SelectedValue;
                }

                IDeviceObject module =  ModbusHelper.CreateMapping(new List<IModuleIdentification>(modules.Keys).Find((m) => { return m.ModuleId == moduleId; }));

                ModbusMappingData dataNewMapping = new ModbusMappingData(module);
                
                if (dataNewMapping.IsModbusDevice) {
                    // A Modbus device is appended after the existing sub-objects; with 3
                    // sub-objects, its index is 3. Other mappings keep the grid row index as their
                    // MappingIndex.
                    index = parentObject.SubObjectGuids.Length;
                    if (IsRtuViaTcp()) {
                        dataNewMapping.MaxSimultaneousRequests = 1;
                    }
                }
                else {
                    dataNewMapping.MappingIndex = index;
                }

                Guid newObjectId = Guid.NewGuid();
                CoDeSysDeviceHelper.AddDeviceToProject(parentObject.ProjectHandle, parentObject.ObjectGuid, newObjectId, modulesToString[moduleId], module);

                // Sets the initial IEC address of the new mapping
                if (!dataNewMapping.IsModbusDevice) {
                    // The new device is looked up again in every configuration that now holds it,
                    // and dataNewMapping is reassigned to each configuration's copy before it is
                    // changed and saved.
                    List<Configuration> configurations = new List<Configuration>(Configuration.FindConfigurationsForDevice(newObjectId, parentObject.ProjectHandle));
                    foreach (Configuration configuration in configurations) {
                        dataNewMapping = configuration.GetDevice(newObjectId) as ModbusMappingData;
                        dataNewMapping.GetModifyableCopy();
                        dataNewMapping.SetInitialIecAddress();
                        dataNewMapping.Save();
                    }
                }

                // The parent ids are stored so that FindSubModule, forced to use the object
                // manager, can find the new module by index in the edit step.
                ModbusCommonPage.projectHandle = projectHandle;
                ModbusCommonPage.objectId = objectId;
                HandleEditModuleCommand(index, projectHandle, objectId, forceLoadFromObjectMgr, false);
            }
        }

        /// <summary>
        /// When no device exists at the index, this falls back to the add flow, so Edit on an empty
        /// row starts an add.
        /// </summary>
        protected void HandleEditModuleCommand(int index, int projectHandle, Guid objectId, bool forceLoadFromObjectMgr, bool editMode) {
            IDeviceObject device = FindSubModule(index, forceLoadFromObjectMgr);
            if (device == null) {
                HandleAddModuleCommand(index, projectHandle, objectId, forceLoadFromObjectMgr);
                return;
            }

            OpenEditDialogForDevice(device, null, editMode);
        }

        /// <summary>
        /// A missing device gives null, and RemoveModule then does nothing.
        /// </summary>
        protected void HandleModuleRemovalCommand(int index, bool forceLoadFromObjectMgr) {
            IDeviceObject device = FindSubModule(index, forceLoadFromObjectMgr);
            RemoveModule(device);
        }

        /// <summary>
        /// Removes the object and reloads the editor. Any exception is reported through the message
        /// service with its text and is not rethrown.
        /// </summary>
        protected void RemoveModule(IDeviceObject device) {
            if (device != null) {
                try {
                    AP.Deps.ObjectMgr.RemoveObject(device.MetaObject.ProjectHandle, device.MetaObject.ObjectGuid);
                    _editor.Reload();
                }
                catch (Exception ex) {
                    AP.Deps.Engine.MessageService.Error(string.Format(CultureInfo.InvariantCulture, Strings.ModbusServerPage_RemoveError, ex.Message));
                }
            }
        }

        /// <summary>
        /// The parent comes from the static fields when forced or when there is no editor frame,
        /// and otherwise from the frame. Entries that are not Modbus devices match when their
        /// MappingIndex equals the index. No match in any configuration gives null.
        /// </summary>
        protected IDeviceObject FindSubModule(int index, bool forceLoadFromObjectMgr = false) {
            IDeviceObject parentDevice;
            if (forceLoadFromObjectMgr || (_editor.ConnectorEditorFrame == null)) {
                parentDevice = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object as IDeviceObject;
            }
            else {
                parentDevice = _editor.ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            }
            
            List<Configuration> configurations = new List<Configuration>(Configuration.FindConfigurationsForDevice(parentDevice.MetaObject.ObjectGuid, parentDevice.MetaObject.ProjectHandle));
            foreach (Configuration configuration in configurations) {
                ModbusCommonData mapping = configuration.GetDevice(parentDevice.MetaObject.ObjectGuid) as ModbusCommonData;
                // The first Modbus device entry ends the search: the sub-object whose Index equals
                // index is returned, or null when no Index matches.
                foreach (ModbusMappingData item in mapping.GetMappings(true, true)) {
                    if (item.IsModbusDevice) {
                        var subObjects = new List<IMetaObject>();
                        foreach (Guid subObjectGuid in parentDevice.MetaObject.SubObjectGuids) {
                            subObjects.Add(AP.Deps.ObjectMgr.GetObjectToRead(parentDevice.MetaObject.ProjectHandle, subObjectGuid));
                        }

                        foreach (IMetaObject subObject in subObjects) {
                            if (subObject.Index == index) {
                                return subObject.Object as IDeviceObject;
                            }
                        }
                        return null;
                    }
                    else if (index == item.MappingIndex) {
                        return item.DeviceObject;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the parent stored on the grid config by Reload. The result is true only for the
        /// "1026 F002" id when parameter 4's value is exactly the string "TRUE".
        /// </summary>
        protected bool IsRtuViaTcp() {
            int projectHandle = _control.MappingGridConfig.ProjectHandle;
            Guid objectId = _control.MappingGridConfig.ParentObjectId;
            IDeviceObject device = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object as IDeviceObject;
            bool isModbusRtuClient = device.DeviceIdentification.Id == "1026 F002";
            IParameter8 viaTcp = ParameterHelper.GetParameter(4L, device, device.DeviceIdentification.Type);
            return (isModbusRtuClient && (viaTcp as IDataElement).Value == "TRUE");
        }
        #endregion

        #region private methods

        /// <summary>
        /// Sets Cancel to IsLoggedIn, so the control receives true while the application is logged
        /// in.
        /// </summary>
        private void OnQueryButtonsEnabled(object sender, CancelEventArgs e) {
            e.Cancel = IsLoggedIn;
        }

        /// <summary>
        /// Reads the module from the static fields, which EditMappingProperties set to the module
        /// being edited before this handler was attached. Parameters 5 to 8 of its first connector
        /// fill the form. The write filter is disabled for modules named "Input Status" or "Input
        /// Register", or when the sending form is read-only.
        /// </summary>
        private void OnFilterButtonClick(object sender, EventArgs e) {
            using (FiltersForm form = new FiltersForm()) {
                IDeviceObject module = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object as IDeviceObject;
                IParameter6 writeAddiction = ParameterHelper.GetConnectorParameter(5L, module.Connectors[0]);
                IParameter6 maskWriteAddiction = ParameterHelper.GetConnectorParameter(6L, module.Connectors[0]);
                IParameter6 readAddiction = ParameterHelper.GetConnectorParameter(7L, module.Connectors[0]);
                IParameter6 readMaskAddiction = ParameterHelper.GetConnectorParameter(8L, module.Connectors[0]);
                form.SetupFields((writeAddiction as IDataElement).VisibleName, (writeAddiction as IDataElement).Value,
                                 (maskWriteAddiction as IDataElement).VisibleName, (maskWriteAddiction as IDataElement).Value,
                                 (readAddiction as IDataElement).VisibleName, (readAddiction as IDataElement).Value,
                                 (readMaskAddiction as IDataElement).VisibleName, (readMaskAddiction as IDataElement).Value);

                if ((module.DeviceInfo.Name == "Input Status") || (module.DeviceInfo.Name == "Input Register")) {
                    form.DisableWriteFilter();
                }

                if ((sender as EditMappingForm).ReadOnly) {
                    form.DisableWriteFilter();
                }

                if (IsLoggedIn) {
                    form.SetReadOnlyForm();
                }

                if (form.ShowDialog(AP.Deps.FrameForm) == DialogResult.OK) {
                    // The values go to the connector of the modifiable object from
                    // GetObjectToModify, not to the read copy used to fill the form, and SetObject
                    // then commits it.
                    IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToModify(module.MetaObject);
                    module = metaObject.Object as IDeviceObject;
                    (ParameterHelper.GetConnectorParameter(5L, module.Connectors[0]) as IDataElement).Value = form.WriteIPvalue;
                    (ParameterHelper.GetConnectorParameter(6L, module.Connectors[0]) as IDataElement).Value = form.WriteMaskValue;
                    (ParameterHelper.GetConnectorParameter(7L, module.Connectors[0]) as IDataElement).Value = form.ReadIPvalue;
                    (ParameterHelper.GetConnectorParameter(8L, module.Connectors[0]) as IDataElement).Value = form.ReadMaskValue;
                    AP.Deps.ObjectMgr.SetObject(metaObject, true, null);
                }
            }
        }
   
        /// <summary>
        /// Sets the static fields to the module, so the filter handler finds it. A configuration
        /// without a ModbusMappingData ends the method. Coils and input status get the byte range
        /// label; only coils and holding registers get the read-only setup. Parameters 2, 3 and 4
        /// back the start, size and IEC fields.
        /// </summary>
        private void EditMappingProperties(IDeviceObject module, bool editMode) {
            projectHandle = module.MetaObject.ProjectHandle;
            objectId = module.MetaObject.ObjectGuid;
            List<Configuration> configurations = new List<Configuration>(Configuration.FindConfigurationsForDevice(objectId, projectHandle));
            foreach (Configuration configuration in configurations) {
                ModbusMappingData mapping = configuration.GetDevice(objectId) as ModbusMappingData;
                if (mapping == null) return;

                bool isModbusSlave = mapping.DeviceId == "1026 F001";
                bool isModbusIo = (mapping.DataType == ModbusDataType.Coil) || 
                                  (mapping.DataType == ModbusDataType.InputStatus);
                using (EditMappingForm form = new EditMappingForm(mapping.DeviceObject.DeviceInfo.Name, 
                                                                  mapping.DeviceObject.MetaObject.Name, 
                                                                  isModbusSlave, isModbusIo)) {

                    form.FilterButtonClick += OnFilterButtonClick;

                    switch (mapping.DataType) {
                        case ModbusDataType.Coil:
                            form.RequestFormattedRangeLabel += OnRequestFormattedRangeByteLabel;
                            form.SetupReadOnly(mapping.ReadOnly);
                            break;
                        case ModbusDataType.HoldingRegister:
                            form.RequestFormattedRangeLabel += OnRequestFormattedRangeLabel;
                            form.SetupReadOnly(mapping.ReadOnly);
                            break;
                        case ModbusDataType.InputRegister:
                            form.RequestFormattedRangeLabel += OnRequestFormattedRangeLabel;
                            break;
                        case ModbusDataType.InputStatus:
                            form.RequestFormattedRangeLabel += OnRequestFormattedRangeByteLabel;
                            break;
                    }

                    IParameter9 parameterStartAddress = mapping.GetParameter(2L);
                    IParameter9 parameterDataSize = mapping.GetParameter(3L);
                    IParameter9 parameterIec = mapping.GetParameter(4L);
                    form.SetupDataStartAddress(parameterStartAddress);
                    form.SetupDataSize(parameterDataSize);
                    form.SetupIec(parameterIec);

                    if (IsLoggedIn) {
                        form.SetReadOnlyForm();
                    }

                    // get current mapping loaded in the grid instead of loading it again from the disk
                    IDeviceObject moduleNew = FindSubModule(mapping.MappingIndex, false);
                    // Cancelling in add mode removes the module that was just created, so an
                    // abandoned add leaves nothing behind.
                    if (form.ShowDialog(AP.Deps.FrameForm) != DialogResult.OK) {
                        if (!editMode)
                            RemoveModule(moduleNew);
                        return;
                    }
                    // The IEC start is written with the "F0" format, so a value such as 7.0 is
                    // stored as "7".
                    mapping.GetModifyableCopy();
                    (mapping.GetParameter(2L) as IDataElement).Value = form.DataStartAddress.Value.ToString(CultureInfo.InvariantCulture);
                    (mapping.GetParameter(3L) as IDataElement).Value = form.DataSize.Value.ToString(CultureInfo.InvariantCulture);
                    (mapping.GetParameter(4L) as IDataElement).Value = form.StartAddress.Value.ToString("F0", CultureInfo.InvariantCulture);
                    mapping.ReadOnly = form.ReadOnly;
                    mapping.Save();
                }                
            }            
        }
    
        /// <summary>
        /// Mapping grid button pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MappingGridEventArgs"/> instance containing the event data.</param>
        private void OnMappingGridButtonClick(object sender, MappingGridEventArgs e) {
            // Passes forceLoadFromObjectMgr false, so the parent comes from the editor frame when
            // there is one. A cancelled compare view shows an error and runs no command.
            try {
                CompareDiffHelper.LookingForCompareDiffView();
                switch (e.Command) {
                    case MappingCommand.Add:
                        IMetaObject mapping = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectId);
                        // Counts the parent's current sub-objects; if the object is not found, the
                        // check is skipped and adding goes ahead.
                        if ((mapping != null) && (mapping.SubObjectGuids.Length == devicesModbusLimit)) {
                            AP.Deps.Engine.MessageService.Error(string.Format(Strings.ModbusCommonPage_DevicesModbusLimitExceded, devicesModbusLimit));
                            return;
                        }
                        HandleAddModuleCommand(e.Index, e.ProjectHandle, e.ObjectId, false);
                        break;
                    case MappingCommand.Edit:
                        HandleEditModuleCommand(e.Index, e.ProjectHandle, e.ObjectId, false, true);
                        break;
                    case MappingCommand.Remove:
                        HandleModuleRemovalCommand(e.Index, false);
                        break;
                }
            }
            catch (CancelledByUserException ex) {
                AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }

        /// <summary>
        /// The parent comes from the editor frame, falling back to the editor's own project handle
        /// and guid when the frame's device has no MetaObject. The first configuration that holds a
        /// ModbusDataBase for the parent decides the result: true when any of its mappings has this
        /// UniqueId.
        /// </summary>
        private bool IsSubModule(Guid objectId, bool includeIntermediateMappings) {
            IDeviceObject parentDevice = _editor.ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            if (parentDevice.MetaObject == null) {
                parentDevice = AP.Deps.ObjectMgr.GetObjectToRead(_editor.ConnectorEditorFrame.Editor.ProjectHandle, _editor.ConnectorEditorFrame.Editor.ObjectGuid).Object as IDeviceObject;
            }
            List<Configuration> configurations = new List<Configuration>(Configuration.FindConfigurationsForDevice(parentDevice.MetaObject.ObjectGuid, parentDevice.MetaObject.ProjectHandle));
            foreach (Configuration configuration in configurations) {
                ModbusDataBase parent = configuration.GetDevice(parentDevice.MetaObject.ObjectGuid) as ModbusDataBase;
                if (parent != null) {
                    return parent.GetMappings(includeIntermediateMappings).
                                  Exists(delegate(ModbusMappingData mapping) { return mapping.UniqueId.Equals(objectId); });
                }
            }
            return false;
        }
        
        /// <summary>
        /// The connector is read with false to fill the form. After OK it is fetched again with
        /// true, and only if that returns a connector is the form saved into it and its device
        /// object committed. Cancel changes nothing.
        /// </summary>
        private void OnAdvancedButtonClick(object sender, EventArgs e) {
            try {
                CompareDiffHelper.LookingForCompareDiffView();
                int connectorId = _editor.ConnectorId;
                IConnector connectorNew = _editor.ConnectorEditorFrame.GetConnector(connectorId, false);
                using (ModbusAdvancedSettingsForm form = new ModbusAdvancedSettingsForm()) {
                    form.Reload(connectorNew);
                    if (IsLoggedIn) {
                        form.SetReadOnlyForm();
                    }
                    if (form.ShowDialog(AP.Deps.FrameForm) != DialogResult.OK)
                        return;
                    connectorNew = _editor.ConnectorEditorFrame.GetConnector(connectorId, true);
                    if (connectorNew != null) {
                        form.Save(connectorNew);
                        AP.Deps.ObjectMgr.SetObject(connectorNew.GetDeviceObject().MetaObject, true, _editor.ConnectorEditorFrame);
                    }
                }
            }
            catch (CancelledByUserException ex) {
                AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }

        /// <summary>
        /// "DisableMappings" shows a bit range of _numMappings bits starting at bit 0 of the
        /// numeric value; for example, value 100 with 8 mappings covers 8 bits from 100.
        /// "StartAddress" shows the range returned by DeviceHelper.MakeDiagAddress for the value.
        /// Other ids leave the text unchanged.
        /// </summary>
        private void OnRequestFormattedLabelText(object sender, EditMappingFormLabelFormatEventArgs e) {
            switch (e.Id) {
                case "DisableMappings":
                    NumericUpDown disableState = e.State as NumericUpDown;
                    IecVariableRange disableRange = new IecVariableRange(new IecVariable('Q', 'X', (int)disableState.Value, 0, false), _numMappings);
                    e.Text = UsedRange.CreateText(disableRange);
                    break;
                case "StartAddress":
                    NumericUpDown ipAddressState = e.State as NumericUpDown;
                    e.Text = UsedRange.CreateText(DeviceHelper.MakeDiagAddress((int)ipAddressState.Value, 20));
                    break;
            }
        }

        /// <summary>
        /// Called for every object modified anywhere. The editor reloads only when the editor and
        /// its frame exist and the modified guid belongs to one of the parent's mappings,
        /// intermediate ones included.
        /// </summary>
        private void OnObjectModified(object sender, ObjectModifiedEventArgs e) {
            if ((_editor != null) && (_editor.ConnectorEditorFrame != null) && (IsSubModule(e.ObjectGuid, true))) {
                _editor.Reload();
            }
        }
        #endregion
    }
}
