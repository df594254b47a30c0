/*
 * Provides the shared base for Modbus connector editor pages. It wires a ModbusPageControl's grid,
 * button and label events to handlers that add, edit and remove mapping sub-devices through the
 * object manager, and opens modal forms for mapping properties, request mappings, filters and
 * advanced settings. Reload and Save move the start-address parameter between the connector and
 * the control, and any control edit outside loading saves and reloads the editor. The static
 * projectHandle and objectId pair records the parent device last acted on: the add, edit and
 * remove paths write it, and the filter dialog and sub-module lookups read it, so those readers
 * depend on it being set first. While the active application is logged in, forms open read-only
 * and adding is refused.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

using CodeBase.Guids;

using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.Modbus;
using Evsatro.Devices.UI.Utils;
using Evsatro.DiagramEditor.Plugin.Communication;
using Evsatro.Forms;
using Evsatro.Forms.Grids;
using Evsatro.Forms.ModulePages.Modbus;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using Evsatro.Utilities.Verification;

using Ptb.LibWrapper;

#endregion

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    /// <summary>
    /// Derived pages supply PageIdentifier and PageName and may override Reload, Save, OnSelect,
    /// FilterModuleList and both OpenEditDialogForDevice overloads. The constructor subscribes to
    /// the control and the object manager, and Dispose releases the object-manager and online
    /// subscriptions.
    /// </summary>
    public abstract class ModbusCommonPage : IEditorPage3, IEditorPage2, IEditorPage, IConnectorConfigPage, IDisposable, IEditorPageAppearance
    {
        #region Attributes

        /// <summary>
        /// Set by SetupSingleGridColumnHeaders, where the first connector of this module supplies
        /// the grid's header names.
        /// </summary>
        protected IDeviceObject _dummyModule = null;

        protected const int ParameterIndex = 1;
        protected const int ParameterDestinationIp = 3;
        protected const int ParameterTcpPort = 4;

        /// <summary>
        /// Maximum number of sub-objects under one parent. OnMappingGridButtonClick refuses an Add
        /// when the parent already holds exactly this many, e.g. 64 sub-objects.
        /// </summary>
        private const int devicesModbusLimit = 64;

        /// <summary>
        /// Static, so every page instance shares these. Together with objectId below, this holds
        /// the project handle and guid of the device last targeted by an add, edit, remove or
        /// mapping-properties action; OnFilterButtonClick, GetDeviceInstanceAt and FindSubModule
        /// read them back.
        /// </summary>
        private static int projectHandle;
        private static Guid objectId;

        /// <summary>
        /// Deferred binding: when SetupOnlineEvents finds no online application, it subscribes this
        /// handler to ActiveApplicationChanged. On the first change, the handler unsubscribes
        /// itself and retries the binding, which subscribes it again if there is still no
        /// application.
        /// </summary>
        void PrimaryProject_ActiveApplicationChanged_Helper(IProject project)
        {
            SystemInstances.Engine.Projects.PrimaryProject.ActiveApplicationChanged -= PrimaryProject_ActiveApplicationChanged_Helper;
            SetupOnlineEvents(true);
        }

        /// <summary>
        /// Login and logout change the answer OnQueryButtonsEnabled gives, so the control
        /// re-queries its button states.
        /// </summary>
        void ModbusCommonPage_AfterApplicationLogout(object sender, OnlineEventArgs e)
        {
            _control.UpdateStateButtons();
        }

        /// <summary>
        /// Same refresh after login as after logout.
        /// </summary>
        void ModbusCommonPage_AfterApplicationLogin(object sender, OnlineEventArgs e)
        {
            _control.UpdateStateButtons();
        }

        /// <summary>
        /// Sets Cancel to the login state, so e.Cancel is true exactly while the active application
        /// is logged in.
        /// </summary>
        private void OnQueryButtonsEnabled(object sender, CancelEventArgs e)
        {
            e.Cancel = IsLoggedIn;
        }

        /// <summary>
        /// Opens the filter dialog for the device in the static objectId, which
        /// EditMappingProperties sets before showing the form that raises this event. The dialog is
        /// prefilled with connector parameters 5 to 8: write IP, write mask, read IP and read mask.
        /// </summary>
        private void OnFilterButtonClick(object sender, EventArgs e)
        {
            using (FiltersForm form = new FiltersForm())
            {
                IDeviceObject dev = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object as IDeviceObject;
                IParameter6 writeIp = ParameterHelper.GetConnectorParameter(5L, dev.Connectors[0]);
                IParameter6 writeMask = ParameterHelper.GetConnectorParameter(6L, dev.Connectors[0]);
                IParameter6 readIp = ParameterHelper.GetConnectorParameter(7L, dev.Connectors[0]);
                IParameter6 readMask = ParameterHelper.GetConnectorParameter(8L, dev.Connectors[0]);

                form.SetupFields(writeIp.VisibleName, writeIp.Value, writeMask.VisibleName, writeMask.Value,
                    readIp.VisibleName, readIp.Value, readMask.VisibleName, readMask.Value);

                // Mappings whose device name is exactly Input Status or Input Register get no
                // write filter.
                if (dev.DeviceInfo.Name == "Input Status" || dev.DeviceInfo.Name == "Input Register")
                    form.DisableWriteFilter();

                // The sender is the EditMappingForm that raised FilterButtonClick, as
                // EditMappingProperties subscribes it. A mapping form marked read-only also
                // disables the write filter.
                if ((sender as EditMappingForm).ReadOnly == true)
                    form.DisableWriteFilter();

                // Online, the dialog opens read-only; on OK its values are still written back
                // below.
                if (IsLoggedIn == true)
                    form.SetReadOnlyForm();
                // Dialog: Ok - Cancel
                if (form.ShowDialog(SystemInstances.FrameForm) == DialogResult.OK)
                {
                    // Changes go to a modifiable copy obtained from GetObjectToModify rather than
                    // to the read copy, and SetObject stores that copy back.
                    IMetaObject myObject = SystemInstances.ObjectMgr.GetObjectToModify(dev.MetaObject);
                    dev = myObject.Object as IDeviceObject;

                    ParameterHelper.GetConnectorParameter(5L, dev.Connectors[0]).Value = form.WriteIPvalue;
                    ParameterHelper.GetConnectorParameter(6L, dev.Connectors[0]).Value = form.WriteMaskValue;
                    ParameterHelper.GetConnectorParameter(7L, dev.Connectors[0]).Value = form.ReadIPvalue;
                    ParameterHelper.GetConnectorParameter(8L, dev.Connectors[0]).Value = form.ReadMaskValue;

                    SystemInstances.ObjectMgr.SetObject(myObject, true, null);
                }
            }
        }

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Subscribes to the control's Dirty, grid-command, advanced-button, label-format and
        /// button-query events and to object-manager modifications. Online events are bound now, or
        /// deferred until an application becomes active.
        /// </summary>
        protected ModbusCommonPage(IConnectorEditor editor, ModbusPageControl control)
        {
            _editor = editor;
            _control = control;

            _control.Dirty += ControlUpdated;
            _control.MappingGridConfig.CommandButtonsClick += OnMappingGridButtonClick;
            _control.DeviceMappingGridConfig.CommandButtonsClick += OnDeviceMappingGridButtonClick;
            _control.AdvancedButtonClick += OnAdvancedButtonClick;
            _control.RequestFormattedLabelText += OnRequestFormattedLabelText;
            _control.QueryButtonsEnabled += OnQueryButtonsEnabled;

            SystemInstances.ObjectMgr.ObjectModified += OnObjectModified;
            SetupOnlineEvents(true);
        }

        #endregion Constructors

        #region Properties

        public abstract string PageIdentifier { get; }
        public abstract string PageName { get; }

        public Control Control { get { return _control; } }

        public Icon Icon
        {
            get { return null; }
        }

        /// <summary>
        /// True only when the primary project exists, its active application guid is not empty, and
        /// the online manager reports that application logged in. An InvalidProjectHandleException
        /// during the lookup counts as offline.
        /// </summary>
        protected static bool IsLoggedIn
        {
            get
            {
                // If online
                try
                {
                    IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                    if (project != null && project.ActiveApplication != System.Guid.Empty)
                        return SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication).IsLoggedIn;
                }
                catch (InvalidProjectHandleException) { }

                return false;
            }
        }

        protected ModbusPageControl PageControl { get { return _control; } }

        protected IConnectorEditor Editor { get { return _editor; } }
        /// <summary>
        /// Held true by Reload around programmatic control updates, so that ControlUpdated ignores
        /// the Dirty events those updates raise.
        /// </summary>
        protected bool Loading { get { return _loading; } set { _loading = value; } }

        #endregion Properties

        #region Disposing

        /// <summary>
        /// Releases the object-manager subscription and the login/logout or deferred bindings made
        /// through SetupOnlineEvents.
        /// </summary>
        public void Dispose()
        {
            SystemInstances.ObjectMgr.ObjectModified -= OnObjectModified;
            SetupOnlineEvents(false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With no online application, binding is deferred via ActiveApplicationChanged and
        /// unbinding does nothing. Otherwise the login and logout handlers are added or removed
        /// according to bind.
        /// </summary>
        private void SetupOnlineEvents(bool bind)
        {
            IOnlineApplication16 application = Communication.CommunicationServices.GetOnlineApplication();

            if (application == null)
            {
                if (bind == true)
                    SystemInstances.Engine.Projects.PrimaryProject.ActiveApplicationChanged += PrimaryProject_ActiveApplicationChanged_Helper;
                return;
            }

            if (bind == true)
            {
                application.AfterApplicationLogin += ModbusCommonPage_AfterApplicationLogin;
                application.AfterApplicationLogout += ModbusCommonPage_AfterApplicationLogout;
            }
            else
            {
                application.AfterApplicationLogin -= ModbusCommonPage_AfterApplicationLogin;
                application.AfterApplicationLogout -= ModbusCommonPage_AfterApplicationLogout;
            }
        }

        #endregion Disposing

        #region Editor Page Functions

        /// <summary>
        /// Fills the control from the connector. The start address comes from parameter 2, the grid
        /// is reset to _numMappings rows, and then one row is set up per sub-object of the
        /// connector's device, from that sub-device's first connector. _loading stays true
        /// throughout, so the Dirty events raised here do not trigger ControlUpdated's save and
        /// reload.
        /// </summary>
        public virtual void Reload(IConnector connector)
        {
            _loading = true;

            IParameter6 startAddress = ParameterHelper.GetConnectorParameter(2L, connector);
            _control.SetupStartAddress(startAddress);
            _control.MappingGridConfig.InitRows(_numMappings);

            IMetaObject metaObject = connector.GetDeviceObject().MetaObject;
            foreach (Guid subObjectGuid in metaObject.SubObjectGuids)
            {
                IDeviceObject subDevice = SystemInstances.ObjectMgr.GetObjectToRead(metaObject.ProjectHandle, subObjectGuid).Object as IDeviceObject;
                _control.MappingGridConfig.SetupMappingRow(subDevice.Connectors[0]);
            }

            // IsRtuViaTcp reads these two values back to locate the parent device.
            _control.MappingGridConfig.ProjectHandle = metaObject.ProjectHandle;
            _control.MappingGridConfig.ParentObjectId = metaObject.ObjectGuid;

            _loading = false;
        }

        /// <summary>
        /// Writes the control's start address into connector parameter 2. LookingForCompareDiffView
        /// runs first; if it throws CancelledByUserException, nothing is written and an error box
        /// is shown instead. The grid and advanced handlers below guard their commands the same
        /// way.
        /// </summary>
        public virtual void Save(IConnector connector)
        {
            try
            {
                CompareDiffHelper.LookingForCompareDiffView();
                ParameterHelper.GetConnectorParameter(2L, connector).Value = _control.StartAddressValue;
            }
            catch (CancelledByUserException excp)
            { if (excp != null) { VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError); } }
        }

        /// <summary>
        /// Supports only undo and redo, reporting the project undo manager's CanUndo or CanRedo.
        /// Any other command, or a missing primary project, yields false.
        /// </summary>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            if (commandGuid.Equals(CommandGuids.EditUndoCommandGuid) || commandGuid.Equals(DiagramEditorWrapper.RedoCommandGuid))
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                if (project != null)
                {
                    IUndoManager undoManager = SystemInstances.ObjectMgr.GetUndoManager(project.Handle);

                    if (commandGuid.Equals(CommandGuids.EditUndoCommandGuid))
                        return undoManager.CanUndo;

                    if (commandGuid.Equals(DiagramEditorWrapper.RedoCommandGuid))
                        return undoManager.CanRedo;
                }
            }

            return false;
        }

        /// <summary>
        /// Undo is checked first and returns. A guid other than undo or redo does nothing.
        /// </summary>
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                IUndoManager undoManager = SystemInstances.ObjectMgr.GetUndoManager(project.Handle);

                if (commandGuid.Equals(CommandGuids.EditUndoCommandGuid))
                {
                    undoManager.Undo();
                    return;
                }

                if (commandGuid.Equals(DiagramEditorWrapper.RedoCommandGuid))
                    undoManager.Redo();
            }
        }

        /// <summary>
        /// The position is a key into MessageStore. Position 0 or length -1, the values
        /// GetSelection reports, mean no selection, so nothing opens. A stored object is handed to
        /// OnSelect.
        /// </summary>
        public void Select(long position, int length)
        {
            if (position != 0 && length != -1)
            {
                object data = MessageStore.GetMessageObject(position);
                if (data != null)
                    OnSelect(data);
            }
        }

        public void Mark(long position, int length, object tag)
        {
        }

        public void UnmarkAll(object tag)
        {
        }

        /// <summary>
        /// Always reports an empty selection: position 0, offset 0 and length -1, the same
        /// sentinels Select ignores.
        /// </summary>
        public void GetSelection(out long position, out short offset, out int length)
        {
            position = 0;
            offset = 0;
            length = -1;
        }

        #endregion Editor Page Functions

        #region Non Standard Functions

        /// <summary>
        /// Opens EditMappingForm for the mapping device and, on OK, writes the data address, data
        /// size and IEC start address back. The module's handle and guid go into the static fields
        /// first, so OnFilterButtonClick, raised from the form, reads this module.
        /// </summary>
        private void EditMappingProperties(IDeviceObject module)
        {
            projectHandle = module.MetaObject.ProjectHandle;
            objectId = module.MetaObject.ObjectGuid;

            // Visits each configuration that contains the device. The first whose entry is not
            // ModbusMappingData ends the whole method.
            var devices = Configuration.FindConfigurationsForDevice(objectId, projectHandle);

            foreach (Configuration conf in devices)
            {
                ModbusMappingData modbusMappingData = conf.GetDevice(objectId) as ModbusMappingData;
                if (modbusMappingData == null)
                    return;

                // Master mode is chosen only by an exact match on the DeviceId string. Mask data
                // covers both the MaskRead and MaskWrite types.
                bool isModbusMaster = modbusMappingData.DeviceId == "1026 F001";

                bool isMaskData = (modbusMappingData.DataType == ModbusDataType.MaskWrite) || (modbusMappingData.DataType == ModbusDataType.MaskRead);

                using (EditMappingForm form = new EditMappingForm(modbusMappingData.DeviceObject.DeviceInfo.Name
                    , modbusMappingData.DeviceObject.MetaObject.Name, isModbusMaster, isMaskData))
                {
                    form.FilterButtonClick += OnFilterButtonClick;

                    // DigitalOutputFixed and ModbusParameter get word-based range labels and the
                    // mask types byte-based ones. Only DigitalOutputFixed and MaskWrite expose the
                    // read-only setting, and other data types get no range-label handler.
                    switch (modbusMappingData.DataType)
                    {
                        case ModbusDataType.DigitalOutputFixed:
                            form.RequestFormattedRangeLabel += OnRequestFormattedRangeLabel;
                            form.SetupReadOnly(modbusMappingData.ReadOnly);
                            break;
                        case ModbusDataType.ModbusParameter:
                            form.RequestFormattedRangeLabel += OnRequestFormattedRangeLabel;
                            break;
                        case ModbusDataType.MaskRead:
                            form.RequestFormattedRangeLabel += OnRequestFormattedRangeByteLabel;
                            break;
                        case ModbusDataType.MaskWrite:
                            form.RequestFormattedRangeLabel += OnRequestFormattedRangeByteLabel;
                            form.SetupReadOnly(modbusMappingData.ReadOnly);
                            break;

                    }

                    // Parameter 2 is the data start address, 3 the data size and 4 the IEC
                    // address, matching the setup calls below and the write-back after OK.
                    IParameter9 dataAddressParam = modbusMappingData.GetParameter(2L);
                    IParameter9 dataSizeParam = modbusMappingData.GetParameter(3L);
                    IParameter9 iecParam = modbusMappingData.GetParameter(4L);

                    form.SetupDataStartAddress(dataAddressParam);
                    form.SetupDataSize(dataSizeParam);
                    form.SetupIec(iecParam);

                    if (IsLoggedIn)
                        form.SetReadOnlyForm();

                    // Any result other than OK returns at once, leaving the mapping unchanged.
                    if (form.ShowDialog(SystemInstances.FrameForm) != DialogResult.OK)
                        return;

                    // A modifiable copy is requested before the parameters change, and Save
                    // persists them.
                    modbusMappingData.GetModifyableCopy();
                    // Values are stored as invariant-culture strings. The IEC start address uses
                    // the F0 format, so a value of 12 is stored as 12 with no decimals.
                    modbusMappingData.GetParameter(2L).Value = form.DataStartAddress.Value.ToString(CultureInfo.InvariantCulture);
                    modbusMappingData.GetParameter(3L).Value = form.DataSize.Value.ToString(CultureInfo.InvariantCulture);
                    modbusMappingData.GetParameter(4L).Value = form.StartAddress.Value.ToString("F0", CultureInfo.InvariantCulture);

                    modbusMappingData.ReadOnly = form.ReadOnly;

                    modbusMappingData.Save();
                }
            }
        }

        /// <summary>
        /// Handles the main grid's Add, Edit and Remove commands. The compare-view check runs
        /// before any of them.
        /// </summary>
        private void OnMappingGridButtonClick(object sender, MappingGridEventArgs e)
        {
            try
            {
                CompareDiffHelper.LookingForCompareDiffView();

                switch (e.Command)
                {
                    case MappingCommand.Add:

                        IMetaObject ret = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectId);

                        // The limit is tested as equality with 64 sub-objects, and a null meta
                        // object skips the check.
                        if (ret != null && ret.SubObjectGuids.Length == devicesModbusLimit)
                        {
                            VeltebexMessageBox.ShowError(String.Format(Strings.ModbusCommonPage_DevicesModbusLimitExceded, devicesModbusLimit));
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
            catch (CancelledByUserException excp)
            { if (excp != null) { VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError); } }
        }

        protected static void ConfigEditData(EditMappingData data, ModbusDataType dataType, bool isMaskData, bool isRead, bool editMode)
        {
            data.UpdateDataAddressRangeLabel += UpdateDataSizeUsedRange;
            if (isMaskData)
            {
                data.UpdateIecAddressExtraInfoLabel += UpdateStartAddressMaskAddress;
            }
            else
            {
                data.UpdateIecAddressExtraInfoLabel += UpdateStartAddressUsedRange;
            }
            data.ValidateIecAddress += ValidateIecAddress;

            // ValidateIecAddress compares the parsed variable's location with this character.
            data.Location = isRead ? 'I' : 'Q';
            data.UseIecVarSize = ModbusHelper.GetIecSizeToModbusDataType(dataType);
            data.EditMode = editMode;
            // Only a read tab in edit mode records ReadInputRegisters as the old function. Every
            // other combination records WriteHoldingRegisters.
            if (isRead && editMode)
            {
                data.OldModbusFunction = ModbusFunctionType.ReadInputRegisters;
            }
            else
            {
                data.OldModbusFunction = ModbusFunctionType.WriteHoldingRegisters;
            }

            data.DataType = dataType;

            // When the IEC field loses focus, its text is parsed and the numeric control is set to
            // the address plus bit/10, clamped to its Maximum. For example, address 4 with bit 3
            // gives 4.3. Unparsable text leaves the value unchanged.
            data.IecVariableAddress.Leave += (sender, args) =>
            {
                IecVariable iecVariable;
                if (IecVariable.TryParse(data.IecVariableValue, out iecVariable))
                {
                    decimal address = iecVariable.Address + (decimal)(iecVariable.IsBit ? iecVariable.Bit / 10d : 0d);
                    if (address < data.IecVariableAddress.Maximum)
                        data.IecVariableAddress.Value = address;
                    else
                        data.IecVariableAddress.Value = data.IecVariableAddress.Maximum;
                }
            };
        }

        /// <summary>
        /// Opens EditRequestForm for a request mapping and configures its read, write and
        /// mask-write tabs with the mapping's data type. A non-null isRead picks the starting tab.
        /// Configurations whose entry is not ModbusMappingData are skipped.
        /// </summary>
        protected static void OpenEditRequestMapping(IDeviceObject device, bool ? isRead, bool editMode)
        {
            using (EditRequestForm form = new EditRequestForm())
            {
                var objId = device.MetaObject.ObjectGuid;
                var projHandle = device.MetaObject.ProjectHandle;

                var devices = Configuration.FindConfigurationsForDevice(objId, projHandle);
                foreach (var conf in devices)
                {
                    ModbusMappingData modbusMappingData = conf.GetDevice(objId) as ModbusMappingData;
                    if (modbusMappingData == null)
                        continue;

                    ConfigEditData(form.ReadRequestData, modbusMappingData.DataType, false, true, editMode);
                    ConfigEditData(form.WriteRequestData, modbusMappingData.DataType, false, false, editMode);
                    ConfigEditData(form.MaskWriteRequestData, modbusMappingData.DataType, true, false, editMode);

                    form.Reload(modbusMappingData);

                    if (isRead.HasValue)
                        form.SetActiveTab(isRead.Value);

                    if (IsLoggedIn)
                        form.SetReadOnlyForm();

                    // The function-type selection is captured so that Cancel can restore it. OK
                    // instead saves the form into a modifiable copy and persists it.
                    var index = form.functionTypeCombo.SelectedIndex;
                    if (form.ShowDialog(SystemInstances.FrameForm) != DialogResult.OK)
                    {
                        form.functionTypeCombo.SelectedIndex = index;
                        return;
                    }

                    modbusMappingData.GetModifyableCopy();
                    form.Save(modbusMappingData);

                    modbusMappingData.Save();
                }
            }
        }

        /// <summary>
        /// Accepts either a Guid, or an object array holding the Guid at index 0 and the read flag
        /// at index 1. The device is loaded from the primary project and its edit dialog opened.
        /// Any other data type leaves ObjectId empty.
        /// </summary>
        protected virtual void OnSelect(object data)
        {
            Guid ObjectId = Guid.Empty;
            bool? isRead = null;

            if (typeof(Guid).IsAssignableFrom(data.GetType()))
                ObjectId = (Guid)data;
            else if(typeof(object[]).IsAssignableFrom(data.GetType()))
            {
                var list = data as object[];
                ObjectId = (Guid)list[0];
                isRead = (bool)list[1];
            }
            
            IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, ObjectId);
            OpenEditDialogForDevice(metaObject.Object as IDeviceObject, isRead);
        }

        /// <summary>
        /// Stores the mapping count that Reload's InitRows and the DisableMappings label use, and
        /// sizes the control's grid to it.
        /// </summary>
        protected void InitNumMappings(int numMappings)
        {
            _numMappings = numMappings;
            _control.InitMappingsGrid(numMappings);
        }

        /// <summary>
        /// Returns the sub-device whose meta-object Index equals index. It returns null for -1 or
        /// for an index not below the sub-object count.
        /// </summary>
        protected IDeviceObject GetDeviceInstanceAt(int index)
        {
            if (index == -1)
                return null;

            // Without an editor frame, the parent comes from the static fields; otherwise it comes
            // from the frame's associated device.
            IDeviceObject parentDevice = null;
            if (_editor.ConnectorEditorFrame == null)
                parentDevice = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object as IDeviceObject;
            else
                parentDevice = _editor.ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            
            if (index >= parentDevice.MetaObject.SubObjectGuids.Length)
                return null;

            List<IMetaObject> mappingMeta = new List<IMetaObject>();
            foreach (var id in parentDevice.MetaObject.SubObjectGuids)
            {
                mappingMeta.Add(SystemInstances.ObjectMgr.GetObjectToRead(parentDevice.MetaObject.ProjectHandle, id));
            }
            int indexOfMapping = 0;
            for (int i = 0; i < mappingMeta.Count; i++)
            {
                if (mappingMeta[i].Index == index)
                {
                    indexOfMapping = i;
                    break;
                }
            }

            if (mappingMeta[indexOfMapping] == null)
                return null;

            IDeviceObject ret = mappingMeta[indexOfMapping].Object as IDeviceObject;

            return ret;
        }

        /// <summary>
        /// Builds five grid columns: parameter 1 with an empty header, the device-name type column,
        /// parameters 2 and 3, and parameter 4 shown as an IEC mapping.
        /// </summary>
        protected void SetupSingleGridColumnHeaders(int category, IDeviceIdentification deviceIdentification)
        {
            IMappingGridConfig config = _control.MappingGridConfig;

            // The typeColumn is required for Single Mappings, too.
            config.AddColumn(new ParameterColumn(1L, string.Empty));
            config.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnType, ParameterColumn.GetDeviceNameColumnValue));
            config.AddColumn(new ParameterColumn(2L));
            config.AddColumn(new ParameterColumn(3L));
            config.AddColumn(new ParameterColumn(4L, ParameterColumn.GetIecVarMappingColumnValue));

            // Create dummy
            _dummyModule = CoDeSysDeviceHelper.CreateModule(category.ToString(CultureInfo.InvariantCulture), deviceIdentification.Id, deviceIdentification.Version, "0");

            config.LoadHeaderNames(_dummyModule.Connectors[0]);
        }

        /// <summary>
        /// Hook that lets derived pages remove entries from the id-to-name map before
        /// HandleAddModuleCommand offers or auto-selects one. The base keeps them all.
        /// </summary>
        protected virtual void FilterModuleList(Dictionary<string, string> modules, IDeviceObject parentDevice) { }

        /// <summary>
        /// Devices with identification id 1026 F002 or 1026 F004 go to the request editor, except
        /// those whose device name equals ModbusHelper.MODBUSDevice, which go to the three-argument
        /// overload. Any other id goes to EditMappingProperties. Only OpenEditRequestMapping
        /// receives isRead.
        /// </summary>
        protected virtual void OpenEditDialogForDevice(IDeviceObject device, bool? isRead)
        {
            var devId = device.DeviceIdentification.Id;
            bool isModbusDevice = devId == "1026 F002";
            bool isModbusMapping = devId == "1026 F004";
            if (isModbusDevice || isModbusMapping)
            {
                if (device.DeviceInfo.Name != ModbusHelper.MODBUSDevice)
                    OpenEditRequestMapping(device, isRead, true);
                else
                    OpenEditDialogForDevice(device, null, true);
            }
            else
                EditMappingProperties(device);
        }


        /// <summary>
        /// The base implementation ignores isRead and editMode and opens the mapping-properties
        /// form.
        /// </summary>
        protected virtual void OpenEditDialogForDevice(IDeviceObject device, bool? isRead, bool editMode)
        {
            EditMappingProperties(device);
        }

        #endregion Non Standard Functions

        #region Event Handlers

        /// <summary>
        /// Any Dirty event outside loading saves the editor and reloads it, so the page is rebuilt
        /// from the stored object.
        /// </summary>
        protected virtual void ControlUpdated(object sender, EventArgs e)
        {
            if (!_loading)
            {
                _editor.Save(true);
                _editor.Reload();
            }
        }

        /// <summary>
        /// Handles commands from the device mapping grid. Edit and Remove first copy the event's
        /// handle and guid into the static fields, because FindSubModule reads them when
        /// forceLoadFromObjectMgr is true. Add receives them as arguments and sets the fields
        /// itself later.
        /// </summary>
        protected void OnDeviceMappingGridButtonClick(object sender, MappingGridEventArgs e)
        {
            try
            {
                CompareDiffHelper.LookingForCompareDiffView();

                switch (e.Command)
                {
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
            catch (CancelledByUserException excp)
            { if (excp != null) { VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError); } }
        }

        /// <summary>
        /// True only when the grid's parent device has identification id 1026 F002 and its
        /// parameter 4 has exactly the value TRUE.
        /// </summary>
        protected bool IsRtuViaTcp()
        {
            var prjHandle = _control.MappingGridConfig.ProjectHandle;
            var id = _control.MappingGridConfig.ParentObjectId;

            IDeviceObject device = SystemInstances.ObjectMgr.GetObjectToRead(prjHandle, id).Object as IDeviceObject;
            return device.DeviceIdentification.Id == "1026 F002"
                && ParameterHelper.GetParameter(4L, device, device.DeviceIdentification.Type).Value == "TRUE";
        }

        #endregion Event Handlers

        #region Private Members

        private IConnectorEditor _editor;
        private ModbusPageControl _control;
        private bool _loading = false;
        private int _numMappings = 0;

        #endregion Private Members

        #region Private Methods

        /// <summary>
        /// Range label counted in words.
        /// </summary>
        static private void OnRequestFormattedRangeLabel(object sender, EditMappingFormLabelFormatEventArgs e)
        {
            FormatLabelText(sender, e, false);
        }

        /// <summary>
        /// Range label counted in bytes, via a bit-based start variable.
        /// </summary>
        static private void OnRequestFormattedRangeByteLabel(object sender, EditMappingFormLabelFormatEventArgs e)
        {
            FormatLabelText(sender, e, true);
        }

        /// <summary>
        /// Dispatches by label id. Ids other than DataSizeUsedRange and StartAddressUsedRange leave
        /// e.Text untouched.
        /// </summary>
        static private void FormatLabelText(object sender, EditMappingFormLabelFormatEventArgs e, bool isByteLabel)
        {
            EditMappingForm form = sender as EditMappingForm;

            switch(e.Id)
            {
                case "DataSizeUsedRange":
                    e.Text = UpdateDataSizeUsedRange(form);
                    break;
                case "StartAddressUsedRange":
                    e.Text = UpdateStartAddressUsedRange(form, e.State as IParameter8, isByteLabel);
                    break;
            }
        }

        /// <summary>
        /// Clamps the start address so the last used address stays within MaxDataStartAddress, then
        /// shows the range from start to start+size-1. For example, with max 100, size 10 and start
        /// 95: 95+10-1=104 exceeds 100, so start becomes 91 and the range reads 91 to 100. A
        /// disabled start field is not clamped.
        /// </summary>
        static private void UpdateDataSizeUsedRange(object sender, FormatTextEventArgs args)
        {
            EditMappingData form = (EditMappingData)sender;
            if(form.DataStartAddress.Enabled)   //when clicking in the "Filter" button, this method is called after the screen closes (preventing exceptions)
            {
				if (form.DataStartAddress.Value + form.DataSize.Value - 1 > (decimal)form.MaxDataStartAddress)
				{
					form.DataStartAddress.Value = (decimal)form.MaxDataStartAddress - form.DataSize.Value + 1;	
				}                
            }
            args.Text = UsedRange.CreateText((decimal)form.DataStartAddress.Value, (decimal)(form.DataStartAddress.Value + form.DataSize.Value - 1));
        }
        
        /// <summary>
        /// Shows the IEC range covered by DataSize elements from the parsed variable. Unparsable
        /// text, or an ArgumentException from CreateText, shows the IEC error string.
        /// </summary>
        static private void UpdateStartAddressUsedRange(object sender, FormatTextEventArgs args)
        {
            EditMappingData form = (EditMappingData)sender;
            if (IecVariable.TryParse(form.IecVariableValue, out IecVariable iecVarVariable))
            {
                // The cast truncates any fraction in the numeric size.
                int dataSize = (int)form.DataSize.Value; 
                
                IecVariableRange iecVarRange = new IecVariableRange(iecVarVariable, dataSize);

                try
                {
                    args.Text = UsedRange.CreateText(iecVarRange);
                }
                catch (ArgumentException)
                {
                    args.Text = Strings.EditMappingtData_IECError;
                }
            }
            else
            {
                args.Text = Strings.EditMappingtData_IECError;
            }
        }



        /// <summary>
        /// For mask data, two consecutive IEC variables are shown: the entered one labelled as the
        /// AND mask and the next one as the OR mask. If the variable does not parse or cannot be
        /// incremented by one, the IEC error text is shown.
        /// </summary>
        static private void UpdateStartAddressMaskAddress(object sender, FormatTextEventArgs args)
        {
            EditMappingData form =(EditMappingData)sender;
            if (IecVariable.TryParse(form.IecVariableValue, out IecVariable iecVarVariable))
            {
				if (iecVarVariable.CanAdd(1))
				{
					var iecVarVarPlusOne = iecVarVariable + 1;
					args.Text = String.Format(CultureInfo.InvariantCulture
						, "{0}: {2}\n{1}: {3}"
						, Strings.ModbusCommonPage_AndMask
						, Strings.ModbusCommonPage_OrMask
						, iecVarVariable.ToString()
						, iecVarVarPlusOne.ToString());
				}
				else
				{
					args.Text = Strings.EditMappingtData_IECError;
				}
            }
            else
            {
                args.Text = Strings.EditMappingtData_IECError;
            }
        }

        /// <summary>
        /// Sets ErrorMessage to the parse error, or to a size or location mismatch message; an
        /// empty string means valid. Size and location are checked only when a required size is
        /// set, and a location mismatch message replaces a size one.
        /// </summary>
        static private void ValidateIecAddress(object sender, ValidateEventArgs args)
        {
            EditMappingData form = (EditMappingData)sender;
            string error = string.Empty;

            if (IecVariable.TryParse(form.IecVariableValue, out IecVariable iecVariable, out error))
            {
                // default(char) means no required size, so any parsed variable passes.
                if (form.UseIecVarSize != default(char))
                {
                    if (form.UseIecVarSize != iecVariable.Size)
                    {
                        string size = null;

                        switch (form.UseIecVarSize)
                        {
                            case 'X':
                                size = "bit";
                                break;
                            case 'B':
                                size = "byte";
                                break;
                            case 'W':
                                size = "word";
                                break;
                            case 'D':
                                size = "dword";
                                break;
                            default:
                                // A required size outside X, B, W and D throws rather than
                                // producing a message.
                                throw new InvalidOperationException("Unknown bit size: " + form.UseIecVarSize);
                        }
                        
                        error = string.Format(CultureInfo.InvariantCulture, Strings.EditMappingtData_MustBeSpecificSize, iecVariable.ToString(), size);
                    }

                    if (form.Location != iecVariable.Location)
                    {
                        string location = null;

                        switch (form.Location)
                        {
                            case 'M':
                                location = "memory";
                                break;
                            case 'I':
                                location = "input";
                                break;
                            case 'Q':
                                location = "output";
                                break;
                            default:
                                throw new InvalidOperationException("Unknown bit location: " + form.UseIecVarSize);
                        }

                        error = string.Format(CultureInfo.InvariantCulture, Strings.EditMappingtData_MustBeSpecificSize, iecVariable.ToString(), location);
                    }
                }
            }

            args.ErrorMessage = error;
        }

        /// <summary>
        /// Does the same clamp and label as the EditMappingData handler above, but for
        /// EditMappingForm, returning the text; the same 91 to 100 example applies.
        /// </summary>
        static private string UpdateDataSizeUsedRange(EditMappingForm form)
        {
			if (form.DataStartAddress.Enabled && form.DataStartAddress.Value + form.DataSize.Value - 1 > (decimal)form.MaxDataStartAddress)
			{
				form.DataStartAddress.Value = (decimal)form.MaxDataStartAddress - form.DataSize.Value + 1;
			}

			String text = UsedRange.CreateText((decimal)form.DataStartAddress.Value, (decimal)(form.DataStartAddress.Value + form.DataSize.Value - 1));

            return text;
        }

        /// <summary>
        /// Byte labels build a range of DataSize starting at bit variable Q, X, StartAddress, bit
        /// 0. Otherwise the range covers DataSize word elements from Q, W, StartAddress.
        /// Convert.ToInt32 rounds decimals, with halves going to the even number.
        /// </summary>
        static private string UpdateStartAddressUsedRange(EditMappingForm form, IParameter8 iec, bool isByteLabel)
        {
            IecVariableRange iecVarRange;
            if (isByteLabel)
            {
                iecVarRange = new IecVariableRange(new IecVariable('Q', 'X', Convert.ToInt32(form.StartAddress.Value), 0), Convert.ToInt32(form.DataSize.Value));
            }
            else
            {
                iecVarRange = new IecVariableRange('Q', 'W', Convert.ToInt32(form.StartAddress.Value), Convert.ToInt32(form.DataSize.Value));
            }
            String text = UsedRange.CreateText(iecVarRange);

            return text;
        }

        /// <summary>
        /// Refused while online. Builds the id-to-name map of possible mappings and lets
        /// FilterModuleList prune it. It then picks a module, adds it under the parent with a
        /// unique name, and opens the edit dialog for it.
        /// </summary>
        private void HandleAddModuleCommand(int index, int projectHandle, Guid objectId, bool forceLoadFromObjectMgr)
        {
            if (IsLoggedIn)
                return;

            using (AddMappingForm form = new AddMappingForm())
            {
                IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectId);
                var device = metaObject.Object as IDeviceObject;

                var mods = ModbusHelper.GetListOfPossibleMappings(device);

                Dictionary<string, string> newMappingMap = new Dictionary<string, string>();

                // Dictionary.Add throws ArgumentException if two possible mappings share a
                // ModuleId.
                foreach (var item in mods)
                    newMappingMap.Add(item.Key.ModuleId, item.Value);

                FilterModuleList(newMappingMap, device);

                string selectedModuleId = null;

                // IECRefList is a static list that is replaced on each add. It collects the IEC
                // references of every referenceable Modbus device whose IncludeDevice returns
                // true.
                ModbusMappingData.IECRefList = new List<IecVariableRef>();
                foreach (IIecVariableReferenceble referenceable in CoDeSysDeviceHelper.GetDevices<IIecVariableReferenceble>(null))
                {
                    IDeviceObject referencedDevice = ((DeviceDataBase)(object)referenceable).DeviceObject;
                    if (referencedDevice != null && ModbusHelper.IsModbus(SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, referencedDevice.MetaObject.ObjectGuid).Object as IDeviceObject))
                    {
                        IDeviceInclusionCheck inclusionCheck = referenceable as IDeviceInclusionCheck;
                        if (inclusionCheck != null && inclusionCheck.IncludeDevice())
                        {
                            foreach (IecVariableRef iecRef in referenceable.GetAllIecVariables())
                                ModbusMappingData.IECRefList.Add(iecRef);
                        }
                    }
                }

                // With exactly one candidate, no dialog is shown; with none, the dialog opens on
                // an empty list.
                if (newMappingMap.Count == 1)
                {
                    var list = new List<string>(newMappingMap.Keys);
                    selectedModuleId = list[0];
                }
                else
                {
                    form.SetupMappingList(newMappingMap);
                    if (form.ShowDialog(SystemInstances.FrameForm) != DialogResult.OK)
                        return;
                    selectedModuleId = form.SelectedValue;
                }

                IDeviceObject newModule = ModbusHelper.CreateMapping(new List<IModuleIdentification>(mods.Keys).Find(m => { return m.ModuleId == selectedModuleId; }));

                ModbusMappingData mapping = new ModbusMappingData(newModule);

                // Device-type mappings are indexed after all existing sub-objects: with three
                // present, the new one gets index 3. Under RTU via TCP they allow one simultaneous
                // request. Other mappings keep the grid index.
                if(mapping.IsModbusDevice)
                {
                    index = metaObject.SubObjectGuids.Length;

                    if (IsRtuViaTcp())
                        mapping.MaxSimultaneousRequests = 1;
                }
                else
                {
                    mapping.MappingIndex = index;
                }

                Guid newObjectId = Guid.NewGuid();
                // Spaces in the display name become underscores before a unique identifier is
                // built from it.
                CoDeSysDeviceHelper.AddDeviceToProject(metaObject.ProjectHandle, metaObject.ObjectGuid, newObjectId, 
                        CoDeSysDeviceHelper.CreateUniqueIdentifier(metaObject.ProjectHandle, newMappingMap[selectedModuleId].Replace(' ', '_')), newModule);

                // Non-device mappings are reloaded from the configuration after insertion and get
                // their initial IEC address, saved through a modifiable copy.
                if(!mapping.IsModbusDevice)
                {
                    var list = Configuration.FindConfigurationsForDevice(newObjectId, metaObject.ProjectHandle);

                    foreach (var conf in list)
                    {
                        mapping = conf.GetDevice(newObjectId) as ModbusMappingData;

                        mapping.GetModifyableCopy();
                        mapping.SetInitialIecAddress();
                        mapping.Save();
                    }
                }

                // Qualified because the parameters shadow the static fields. Setting them makes
                // the follow-up edit, with editMode false, and any FindSubModule call target this
                // parent.
                ModbusCommonPage.projectHandle = projectHandle;
                ModbusCommonPage.objectId = objectId;
                HandleEditModuleCommand(index, projectHandle, objectId, forceLoadFromObjectMgr, false);
            }
        }

        /// <summary>
        /// Opens the edit dialog for the sub-module at index. When none is found, it falls back to
        /// the add flow instead.
        /// </summary>
        private void HandleEditModuleCommand(int index, int projectHandle, Guid objectId, bool forceLoadFromObjectMgr, bool editMode)
        {
            IDeviceObject device = FindSubModule(index, forceLoadFromObjectMgr);
            if (device == null)
            {
                HandleAddModuleCommand(index, projectHandle, objectId, forceLoadFromObjectMgr);
                return;
            }
            OpenEditDialogForDevice(device, null, editMode);
        }

        /// <summary>
        /// Removes the sub-module's object and reloads the editor. Any exception from removal or
        /// reload is shown with its message, and a missing sub-module is ignored.
        /// </summary>
        private void HandleModuleRemovalCommand(int index, bool forceLoadFromObjectMgr)
        {
            IDeviceObject device = FindSubModule(index, forceLoadFromObjectMgr);
            if (device != null)
            {
                try
                {
                    SystemInstances.ObjectMgr.RemoveObject(device.MetaObject.ProjectHandle, device.MetaObject.ObjectGuid);
                    _editor.Reload();
                }
                catch (Exception excp)
                {
                    string message = String.Format(CultureInfo.InvariantCulture, Strings.ModbusServerPage_RemoveError, excp.Message);
                    VeltebexMessageBox.ShowError(message);
                }
            }
        }

        /// <summary>
        /// Resolves the parent from the static fields when forced or when there is no editor frame;
        /// otherwise it uses the frame.
        /// </summary>
        private IDeviceObject FindSubModule(int index, bool forceLoadFromObjectMgr)
        {
            IDeviceObject parentDevice;
            if (forceLoadFromObjectMgr || _editor.ConnectorEditorFrame == null)
                parentDevice = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectId).Object as IDeviceObject;
            else
                parentDevice = _editor.ConnectorEditorFrame.GetAssociatedDeviceObject(false);

            var list = Configuration.FindConfigurationsForDevice(parentDevice.MetaObject.ObjectGuid, parentDevice.MetaObject.ProjectHandle);
            foreach (var conf in list)
            {
                ModbusCommonData modCommon = conf.GetDevice(parentDevice.MetaObject.ObjectGuid) as ModbusCommonData; //Note: must hold interface for all devices

                int index_ = 0;
                // Walks the parent's mappings in order. The first device-type mapping ends the
                // search by matching index against the sub-objects' meta Index values, returning
                // null when none matches. A non-device mapping returns only if its MappingIndex
                // equals index.
                foreach (var mapping in modCommon.GetMappings(true, true))
                {
                    if (mapping.IsModbusDevice)
                    {
                        List<IMetaObject> mappingMeta = new List<IMetaObject>();
                        foreach (var id in parentDevice.MetaObject.SubObjectGuids)
                        {
                            mappingMeta.Add(SystemInstances.ObjectMgr.GetObjectToRead(parentDevice.MetaObject.ProjectHandle, id));
                        }
                        int indexOfMapping = -1;
                        for (index_ = 0; index_ < mappingMeta.Count; index_++)
                        {
                            if (mappingMeta[index_].Index == index)
                            {
                                indexOfMapping = index_;
                                break;
                            }
                        }

                        if (indexOfMapping == -1 || mappingMeta[indexOfMapping] == null)
                            return null;
                        else
                            return mappingMeta[indexOfMapping].Object as IDeviceObject;
                    }
                    else if (index == mapping.MappingIndex)
                        return mapping.DeviceObject;
                }
            }
            return null;
        }
        
        /// <summary>
        /// True when objectId is the UniqueId of one of the editor's device mappings. The first
        /// configuration holding a ModbusDataBase entry decides.
        /// </summary>
        private bool IsSubModule(Guid objectId, bool includeIntermediateMappings)
        {
            var dev = _editor.ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            // If the frame's device has no meta object, it is loaded again through the editor's
            // project handle and guid.
            if (dev.MetaObject == null)
                dev = SystemInstances.ObjectMgr.GetObjectToRead(_editor.ConnectorEditorFrame.Editor.ProjectHandle, _editor.ConnectorEditorFrame.Editor.ObjectGuid).Object as IDeviceObject;

            var list = Configuration.FindConfigurationsForDevice(dev.MetaObject.ObjectGuid, dev.MetaObject.ProjectHandle);
            foreach (var conf in list)
            {
                ModbusDataBase modBase = conf.GetDevice(dev.MetaObject.ObjectGuid) as ModbusDataBase;
                if (modBase != null)
                {
                    return modBase.GetMappings(includeIntermediateMappings).Exists(mapping => { return mapping.UniqueId.Equals(objectId); });
                }
            }

            return false;
        }

        /// <summary>
        /// Opens advanced settings for the edited connector. The connector is loaded read-only to
        /// fill the form; on OK it is fetched again for modification, saved, and committed with the
        /// frame as origin.
        /// </summary>
        private void OnAdvancedButtonClick(object sender, EventArgs e)
        {
            try
            {
                CompareDiffHelper.LookingForCompareDiffView();

                int connectorId = _editor.ConnectorId;
                IConnector conn = _editor.ConnectorEditorFrame.GetConnector(connectorId, false);

                using (ModbusAdvancedSettingsForm form = new ModbusAdvancedSettingsForm())
                {
                    form.Reload(conn);

                    if (IsLoggedIn)
                        form.SetReadOnlyForm();

                    if (form.ShowDialog(SystemInstances.FrameForm) != DialogResult.OK)
                        return;

                    conn = _editor.ConnectorEditorFrame.GetConnector(connectorId, true);
                    // A null modifiable connector skips saving.
                    if (conn != null)
                    {
                        form.Save(conn);
                        SystemInstances.ObjectMgr.SetObject(conn.GetDeviceObject().MetaObject, true, _editor.ConnectorEditorFrame);
                    }
                }
            }
            catch (CancelledByUserException excp)
            { if (excp != null) { VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError); } }
        }

        /// <summary>
        /// Both cases expect e.State to be a NumericUpDown. The DisableMappings label shows
        /// _numMappings elements from bit 0 of the output byte in the control's value, e.g. 8
        /// mappings from byte 2. The StartAddress label shows the range
        /// DeviceHelper.MakeDiagAddress returns for the value with 20.
        /// </summary>
        private void OnRequestFormattedLabelText(object sender, EditMappingFormLabelFormatEventArgs e)
        {
            switch (e.Id)
            {
                case "DisableMappings":
                    var disableMappingValue = e.State as NumericUpDown;
                    IecVariableRange iecVarRangeDisable = new IecVariableRange(new IecVariable('Q', 'X', (int)disableMappingValue.Value, 0), _numMappings);
                    e.Text = UsedRange.CreateText(iecVarRangeDisable);
                    break;
                case "StartAddress":
                    var startAddressValue = e.State as NumericUpDown;
                    string UsedDiagRange = UsedRange.CreateText(DeviceHelper.MakeDiagAddress((int)startAddressValue.Value, 20));
                    e.Text = UsedDiagRange;
                    break;
            }
        }

        /// <summary>
        /// Reloads the page when a modified object is one of this editor's mappings, intermediate
        /// ones included. Nothing happens without an editor frame.
        /// </summary>
        private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            if (_editor != null && _editor.ConnectorEditorFrame != null && IsSubModule(e.ObjectGuid, true))
                _editor.Reload();
        }

        #endregion Private Methods
    }
}
