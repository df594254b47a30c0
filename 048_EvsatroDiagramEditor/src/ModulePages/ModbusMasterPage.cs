/*
 * Editor page for the RTU master device type (category 43122), built on the shared multi-grid
 * page. The constructor creates a throwaway device only to read MaxChildCount, which caps how many
 * mappings may be added and sets the mapping count. It then configures the columns of the
 * device-mapping grid and the mapping-types grid. Headers come from two dummy modules created with
 * module ids "4" and "0".
 */
using System;
using System.Globalization;

namespace Evsatro.DiagramEditor.ModulePages
{
  #region Using Directives

  using AP = Evsatro.DiagramEditor.AP;

  using _3S.ElreVia.Core.Device;
  using _3S.ElreVia.DeviceEditor;

  using Evsatro.Devices;
  using Evsatro.Devices.DeviceData.Modules.Modbus;
  using Evsatro.Forms;
  using Evsatro.Forms.Grids;
  using Evsatro.Resources;
  using Evsatro.Utilities.IecVar;

  #endregion

  [_3S.ElreVia.Core.Components.TypeGuid("{319d6d15-09ea-4236-90c4-8281870a4b53}")]
  public class ModbusMasterPage : ModbusMultigridCommonPage
  {
    #region ctor
    
    public ModbusMasterPage(_3S.ElreVia.DeviceEditor.IConnectorEditor editor, IDeviceIdentification deviceIdentification)
      : base(editor, deviceIdentification.Id)
    {
      _3S.ElreVia.DeviceObject.IDeviceObject modbusMasterDevice = AP.Deps.DeviceHelper.CreateDevice(43122, deviceIdentification.Id, deviceIdentification.Version);
      // The base constructor sets AlwaysAllowAdd to true; this limits that to the device's maximum
      // child count.
      this.PageControl.MappingGridConfig.AlwaysAllowAddMaximum = new ModbusRtuMasterData(modbusMasterDevice).MaxChildCount;

      this.SetupMultiGridColumnHeaders(43122, deviceIdentification);
      // A second data wrapper is built over the same throwaway device, so both calls read the same
      // MaxChildCount.
      this.InitNumMappings(new ModbusRtuMasterData(modbusMasterDevice).MaxChildCount);
    }
    #endregion ctor

    #region Properties

    #region IEditorPage
    public override string PageIdentifier
    {
      get
      {
        return "ModbusMasterParameterEditor";
      }
    }
    public override string PageName
    {
      get
      {
        return Strings.ModbusMasterPage_Title;
      }
    }
    #endregion IEditorPage

    #endregion Properties

    #region Additional

    private void SetupMultiGridColumnHeaders(int category, _3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification)
    {
      // The base constructor always passes a ModbusPageControl, so this as-cast yields a usable
      // control.
      ModbusPageControl modbusPageControl = base.Control as ModbusPageControl;

      // Setup Device / Mapping Instances Grid
      IMappingGridConfig config1 = modbusPageControl.DeviceMappingGridConfig;

      // Columns are keyed by connector parameter id: ids 5 and 8 are shown as IEC variables and
      // the rest as plain values or empty. The second column shows the device name instead of a
      // parameter.
      config1.AddColumn(new ParameterColumn(1L, string.Empty));
      config1.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnType, new ParameterColumn.GetColumnValue(ParameterColumn.GetDeviceNameColumnValue)));
      config1.AddColumn(new ParameterColumn(3L, new ParameterColumn.GetColumnValue(ParameterColumn.GetColumnValueOrEmpty)));
      config1.AddColumn(new ParameterColumn(4L, new ParameterColumn.GetColumnValue(ParameterColumn.GetColumnValueOrEmpty)));
      config1.AddColumn(new ParameterColumn(5L, new ParameterColumn.GetColumnValue(ParameterColumn.GetIecVarColumnValueOrEmpty)));
      config1.AddColumn(new ParameterColumn(6L, new ParameterColumn.GetColumnValue(ParameterColumn.GetColumnValueOrEmpty)));
      config1.AddColumn(new ParameterColumn(7L, new ParameterColumn.GetColumnValue(ParameterColumn.GetColumnValueOrEmpty)));
      config1.AddColumn(new ParameterColumn(8L, new ParameterColumn.GetColumnValue(ParameterColumn.GetIecVarColumnValueOrEmpty)));

      // Setup Mapping Types Grid
      IMappingGridConfig config2 = modbusPageControl.MappingGridConfig;

      config2.AddColumn(new ParameterColumn(config2));
      config2.AddColumn(new ParameterColumn(Strings.ModbusPageControl_ColumnName, new ParameterColumn.GetColumnValue(ParameterColumn.GetInstanceNameColumnValue)));
      config2.AddColumn(new ParameterColumn(0L));

      // Just for the headers, use a device module instance for mapping type data
      _dummyDeviceModule = Evsatro.Devices.CoDeSysDeviceHelper.CreateModule(category.ToString(CultureInfo.InvariantCulture), deviceIdentification.Id,
        deviceIdentification.Version, "4");

      // Headers cross over: the "0" mapping module's connector names the device-mapping grid, and
      // the "4" device module's connector names the mapping-types grid.
      _dummyModule = Evsatro.Devices.CoDeSysDeviceHelper.CreateModule(category.ToString(CultureInfo.InvariantCulture), deviceIdentification.Id,
        deviceIdentification.Version, "0");  // Modbus mapping module

      config1.LoadHeaderNames(_dummyModule.Connectors[0]);

      config2.LoadHeaderNames(_dummyDeviceModule.Connectors[0]);
      // Must run after _dummyDeviceModule is assigned, because it switches on that module's Id;
      // for "1026 F004" it stores MaxChildCount for the edit dialog and the disabling-mapping
      // label range.
      SetupCommonMultiGridColumnHeaders();
    }

    #endregion Additional
  }
}
