using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Evsatro.Forms.Grids;
using Evsatro.Forms.ModulePages.Modbus;

namespace Evsatro.DiagramEditor.ModulePages
{
  #region Using Directives

  using AP = Evsatro.DiagramEditor.AP;

  using _3S.ElreVia.Core.Device;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.DeviceEditor;
  using _3S.ElreVia.DeviceObject;

  using Evsatro.Devices;
  using Evsatro.Devices.Configurations.Helpers;
  using Evsatro.Devices.DeviceData;
  using Evsatro.Devices.DeviceData.DevicesBase;
  using Evsatro.Devices.DeviceData.Modules.Modbus;
  using Evsatro.Forms;
  using Evsatro.Utilities;
  using Evsatro.Resources;
  using Evsatro.Utilities.IecVar;

  #endregion

  /// <summary>
  /// Shared base for client and master pages: a grid of device instances, plus a grid of mapping
  /// rows for the selected instance.
  /// </summary>
  public abstract class ModbusMultigridCommonPage : ModbusCommonPage
  {
    #region fields
    protected _3S.ElreVia.DeviceObject.IDeviceObject _dummyDeviceModule; // For accessing data outside of mapping module
    
    /// <summary>
    /// Maximum mapping count for the device. It stays 0 unless SetupCommonMultiGridColumnHeaders
    /// recognizes the client or master Id.
    /// </summary>
    private int _numMappingsForDevice;
    #endregion fields

    #region ctor

    protected ModbusMultigridCommonPage(_3S.ElreVia.DeviceEditor.IConnectorEditor editor, string modbusDeviceId)
      : base(editor, new Evsatro.Forms.ModbusPageControl(modbusDeviceId))
    {
      Evsatro.Forms.ModbusPageControl modbusPageControl = (Evsatro.Forms.ModbusPageControl)base.Control;

      modbusPageControl.MappingsGridSelectedIndexChanged += new EventHandler<MappingGridEventArgs>(this.ModbusClientPage_MappingsGridSelectedIndexChanged);

      // Allow all devices to be added such that we can open when skipping over (validation screen removes invalid devices first)
      modbusPageControl.MappingGridConfig.AlwaysAllowAdd = true;
    }
    #endregion ctor

    #region Overrides

    /// <summary>
    /// Rows are added in the order of MetaObject.Index rather than the order of the sub-object
    /// list.
    /// </summary>
    public override void Reload(_3S.ElreVia.DeviceObject.IConnector connector)
    {
      base.Reload(connector);

      // Loading is set after base.Reload, so only the steps below are treated as loading.
      this.Loading = true;

      // Get Base object connector parameter for the start address
      var reConnectTimer = ParameterHelper.GetConnectorParameter(2L, connector);
      base.PageControl.SetupStartAddress(reConnectTimer);

      /* Get the list of tied modbus mapping module from our modules list */
      IMetaObject metaObject = ((IObject)connector.GetDeviceObject()).MetaObject;
      base.PageControl.MappingGridConfig.InitRows(metaObject.SubObjectGuids.Length);

      List<IMetaObject> modbusMappingModuleMetaObjects = new List<IMetaObject>();

      foreach (Guid objectGuid in metaObject.SubObjectGuids)
      {
        // It's in our list of tied modules that are in our configuration. Create a new row and fill it into our grid
        modbusMappingModuleMetaObjects.Add(AP.Deps.ObjectMgr.GetObjectToRead(metaObject.ProjectHandle, objectGuid));
      }

      // Find the index-ordered device
      for (int i = 0; i < modbusMappingModuleMetaObjects.Count; i++)
      {
        // If no child has Index == i, this stays 0 and the first child is added again; the search
        // assumes indexes run from 0 to Count-1 with none missing. Looking up each index costs
        // O(n²).
        int searchIndex = 0;

        // Get our location in index order
        for (int j = 0; j < modbusMappingModuleMetaObjects.Count; j++)
        {
          if (modbusMappingModuleMetaObjects[j].Index == i)
          {
            searchIndex = j;
            break;
          }
        }

        IDeviceObject ownerModule = modbusMappingModuleMetaObjects[searchIndex].Object as IDeviceObject;
        base.PageControl.MappingGridConfig.SetupMappingRow(ownerModule.Connectors[0]);
      }

      base.PageControl.MappingGridConfig.ProjectHandle = metaObject.ProjectHandle;
      base.PageControl.MappingGridConfig.ParentObjectId = metaObject.ObjectGuid;

      // Refreshes the device mapping grid for whatever row is still selected after the reload.
      int index = base.PageControl.MappingGridConfig.SelectedIndex;
      this.ModbusClientPage_MappingsGridSelectedIndexChanged(this, new MappingGridEventArgs(MappingCommand.Selected, index));

      this.Loading = false;
    }

    /// <summary>
    /// A module parent can take any module except the device module "4"; a device parent can take
    /// only "4". The else branch throws KeyNotFoundException if "4" is not in the list.
    /// </summary>
    protected override void FilterModuleList(Dictionary<string, string> modules, _3S.ElreVia.DeviceObject.IDeviceObject parentDevice)
    {
      if (parentDevice.DeviceIdentification is IModuleIdentification)
      {
        // Use any module but the device module
        modules.Remove("4");
      }
      else
      {
        // Device ID - Keep only the device module
        Dictionary<string, string> copyModules = new Dictionary<string, string>(modules);

        modules.Clear();
        modules.Add("4", copyModules["4"]);
      }
    }

    protected override void OpenEditDialogForDevice(_3S.ElreVia.DeviceObject.IDeviceObject device, bool? isRead, bool editMode)
    {
      int projectHandle = device.MetaObject.ProjectHandle;
      Guid deviceId = device.MetaObject.ObjectGuid;
      List<Configuration> configurations = new List<Configuration>(Configuration.FindConfigurationsForDevice(deviceId, projectHandle));

      foreach (Configuration cfg in configurations)
      {
        ModbusMappingData deviceData = cfg.GetDevice(deviceId) as ModbusMappingData;

        if (deviceData == null)
        {
          return;
        }

        if (deviceData.IsModbusDevice)
        {
          // The dialog is given the maximum mapping count divided by 8; for example, 64 mappings
          // gives 8.
          using (EditModbusDeviceForm dlg = new EditModbusDeviceForm(device.MetaObject.Name, this._numMappingsForDevice / 8))
          {
            dlg.RequestFormattedLabelText += new EventHandler<EditMappingFormLabelFormatEventArgs>(this.OnRequestFormattedLabelText);
            dlg.AdvancedButtonClick += new EventHandler((sender, e) =>
            {
              OnAdvancedButtonClick(projectHandle, deviceId);
            });
            dlg.ValidateInstanceName += (deviceName) => {
              bool returnVal = deviceData.DeviceObject.CheckName(deviceName);  // Check for Standard Characters
              // An empty name is rejected as well.
              bool trailing_ = deviceName.Length > 0 && deviceName[deviceName.Length - 1] == '_';  // check for trailing '_'

              return returnVal && deviceName.Length > 0 && !trailing_;
            };
            // Keeping the current name, compared without regard to case, always counts as unique.
            dlg.CheckUniqueInstanceName += (deviceName) =>
              deviceData.MetaObject.Name.Equals(deviceName, StringComparison.OrdinalIgnoreCase) || CoDeSysDeviceHelper.CheckUniqueIdentifier(projectHandle, deviceName);

            IConnector childConnector = deviceData.ChildConnector;

            // Reload the existing data
            dlg.Reload(childConnector);

            // User in the middle of a configuration install
            if (ModbusCommonPage.IsLoggedIn)
            {
              dlg.SetReadOnlyForm();
            }

            // The module is looked up before the dialog opens; on cancel in add mode, that module
            // is removed so the add can be tried again.
            var moduleDevice = FindSubModule(device.MetaObject.Index); // If not found (prior to OK) Module must be Removed!!

            if (dlg.ShowDialog(AP.Deps.FrameForm) != DialogResult.OK)
            {
              // Skipped / Cancel
              if(!editMode)
                RemoveModule(moduleDevice);  // Remove prior module before trying again to add

              return;
            }

            // Open for modification
            deviceData.GetModifyableCopy();

            // Save new settings
            dlg.Save(childConnector);

            // Save up
            deviceData.Save();

            // Rename the device and its children if the name changed
            if (!deviceData.DeviceName.Equals(dlg.DeviceName, StringComparison.Ordinal))
            {
              bool removeLastAction = false;

              IUndoManager4 undoManger = AP.Deps.ObjectMgr.GetUndoManager(projectHandle) as IUndoManager4;

              List<ModbusMappingData> mappings = deviceData.GetMappings(false);

              // Check if we have Mappings to Rename
              if (mappings.Count > 0)
                undoManger.BeginCompoundAction("Rename Modbus device and children");

              try
              {
                // Rename the object to have the instance name.  Good if different instance name than device nane
                deviceData.Rename(dlg.DeviceName);

                // Adjust children lists
                foreach (ModbusMappingData mappingData in mappings)
                {
                  mappingData.AdjustNameAccordingToParent();
                }
              }
              catch (_3S.ElreVia.Core.Objects.ObjectNameNotUniqueException exc)
              {
                AP.Deps.Engine.MessageService.Error(exc.Message);

                removeLastAction = true;
              }
              finally
              {
                if (mappings.Count > 0)
                {
                  undoManger.EndCompoundAction();

                  // If the name was not unique, the partly applied rename is removed from the undo
                  // history.
                  if (removeLastAction)
                    undoManger.RemoveLastAction();
                }
              }
            }
          }
        }
        else // All output values, etc
        {
          this.OpenEditRequestMapping(device, isRead, editMode);

          // In add mode only the last step added by the mapping dialog is removed from the undo
          // history.
          if (!editMode)
          {
            IUndoManager undoManager = AP.Deps.ObjectMgr.GetUndoManager(projectHandle);

            //OpenEditRequestMapping causes an Undo step to have been added
            //When cancelling the original action, remove the last undo step, as editName saves this popup
            if (undoManager.CanUndo)
              ((IUndoManager4)undoManager).RemoveLastAction();
          }
        }
      }
    }
    #endregion Overrides

    #region Additional

    protected void SetupCommonMultiGridColumnHeaders()
    {
      // Only the client and master Ids set a device here; any other Id leaves the mapping count
      // unchanged.
      ModbusDataBase modbusDevice = null;

      switch (_dummyDeviceModule.DeviceIdentification.Id)
      {
        case "1026 F002":
          modbusDevice = new ModbusTcpClientData(_dummyDeviceModule);
          break;

        case "1026 F004":
          modbusDevice = new ModbusRtuMasterData(_dummyDeviceModule);
          break;
      }

      if(modbusDevice != null)
        this._numMappingsForDevice = modbusDevice.MaxChildCount;

    }

    private void OnAdvancedButtonClick(int projectHandle, Guid deviceId)
    {
      IDeviceObject device = (IDeviceObject)AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, deviceId).Object;

      using (ModbusDeviceAdvancedSettingsForm dlg = new ModbusDeviceAdvancedSettingsForm())
      {
        IConnector childConnector = device.Connectors[0];
        bool isRtu = false;

        // A client running RTU over TCP has its protocol parameter forced to "1" before the dialog
        // reloads. This write happens on the read copy and before the user confirms.
        if (device.DeviceIdentification.Id == "1026 F002" && IsRtuViaTcp())
        {
          ParameterHelper.GetConnectorParameter(5L, childConnector).Value = "1"; // '1' - RTU over TCP (required for setup of Advanced)
          isRtu = true;
        }

        // Reload the existing data
        dlg.Reload(childConnector, isRtu);

        // User in the middle of a configuration install
        if (ModbusCommonPage.IsLoggedIn)
        {
          dlg.SetReadOnlyForm();
        }

        if (dlg.ShowDialog(AP.Deps.FrameForm) != DialogResult.OK)
        {
          return;
        }

        // Changes are written to a modifiable copy and committed with SetObject, so cancelling
        // leaves the device unchanged.
        IDeviceObject newDevice = (IDeviceObject)AP.Deps.ObjectMgr.GetObjectToModify(device.MetaObject).Object;

        // Save new settings
        dlg.Save(newDevice.Connectors[0]);

        AP.Deps.ObjectMgr.SetObject(newDevice.MetaObject, true);
      }
    }

    private void OnRequestFormattedLabelText(object sender, EditMappingFormLabelFormatEventArgs e)
    {
      if (e.Id == "DisablingMapping")
      {
        NumericUpDown ctrl = e.State as NumericUpDown;
        // Builds the range text for the disabling mappings: one %QX bit per mapping, starting at
        // the byte chosen in the control. For example, byte 2 with 64 mappings covers %QX2.0
        // onward for 64 bits.
        IecVariableRange inputRange = new IecVariableRange(new IecVariable('Q',
          'X', (int)ctrl.Value, 0, false), this._numMappingsForDevice);

        e.Text = UsedRange.CreateText(inputRange);
      }
    }

    private void ModbusClientPage_MappingsGridSelectedIndexChanged(object sender, MappingGridEventArgs e)
    {
      IDeviceObject selectedItem = GetDeviceInstanceAt(e.Index);

      if (selectedItem != null)
      {
        this.PageControl.SetDeviceMappingInstanceName(selectedItem.MetaObject.Name);

        IParameter parameter = ParameterHelper.GetParameter(8L, selectedItem, selectedItem.DeviceIdentification.Type);
        // Parameter 8 holds the row count as an invariant-culture integer; text that is not an
        // integer throws FormatException.
        this.PageControl.DeviceMappingGridConfig.InitRows(int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture));
        this.PageControl.DeviceMappingGridConfig.ProjectHandle = selectedItem.MetaObject.ProjectHandle;
        this.PageControl.DeviceMappingGridConfig.ParentObjectId = selectedItem.MetaObject.ObjectGuid;

        foreach (Guid objectGuid in selectedItem.MetaObject.SubObjectGuids)
        {
          IDeviceObject ownerModule = AP.Deps.ObjectMgr.GetObjectToRead(selectedItem.MetaObject.ProjectHandle, objectGuid).Object as IDeviceObject;
          this.PageControl.DeviceMappingGridConfig.SetupMappingRow(ownerModule.Connectors[0]);
        }

        this.PageControl.DeviceMappingGridConfig.UpdateStateButtons();
        return;
      }

      this.PageControl.SetDeviceMappingInstanceName(string.Empty);
      // With no selection, the instance name is cleared and InitRows receives -1.
      this.PageControl.DeviceMappingGridConfig.InitRows(-1);
    }    
    #endregion Additional
  }
}
