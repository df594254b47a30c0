/*
 * Editor page for the RTU slave device type (category 43121), working like the server page. The
 * port setting is held in connector parameter 7 and there is no protocol parameter. The
 * constructor sets up single-grid headers and reads MaxChildCount from a throwaway device. Reload
 * binds parameters 7 and 3 to the page control, then calls Save while Loading is still true. Save
 * writes the port, copies the disabling-mappings value into parameter 10, and pins parameter 3's
 * IEC address.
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
  using Evsatro.Devices.Configurations.Helpers;
  using Evsatro.Devices.DeviceData.Modules.Modbus;
  using Evsatro.Forms;
  using Evsatro.Resources;

  #endregion

  [_3S.ElreVia.Core.Components.TypeGuid("{6d25e3b6-968d-4251-b306-6d7fa45452ee}")]
  public class ModbusSlavePage : ModbusCommonPage
  {
    #region ctor
    
    public ModbusSlavePage(IConnectorEditor editor, IDeviceIdentification deviceIdentification)
      : base(editor, new Evsatro.Forms.ModbusPageControl(deviceIdentification.Id))
    {
      this.SetupSingleGridColumnHeaders(43121, deviceIdentification);

      // This device is used only to obtain MaxChildCount through its data wrapper.
      _3S.ElreVia.DeviceObject.IDeviceObject modbusSlaveDevice = AP.Deps.DeviceHelper.CreateDevice(43121, deviceIdentification.Id, deviceIdentification.Version);
      this.InitNumMappings(new ModbusRtuSlaveData(modbusSlaveDevice).MaxChildCount);
    }
    #endregion ctor

    #region Properties

    #region IEditorPage
    public override string PageIdentifier
    {
      get
      {
        return "ModbusSlaveParameterEditor";
      }
    }
    public override string PageName
    {
      get
      {
        return Strings.ModbusSlavePage_Title;
      }
    }
    #endregion IEditorPage

    #endregion Properties

    #region Overrides
    public override void Reload(_3S.ElreVia.DeviceObject.IConnector connector)
    {
      base.Reload(connector);

      this.Loading = true;

      // Slave
      _3S.ElreVia.DeviceObject.IParameter tcpPort = ParameterHelper.GetConnectorParameter(7L, connector);
      this.PageControl.SetupTcpPort(tcpPort);

      _3S.ElreVia.DeviceObject.IParameter disablingMappings = ParameterHelper.GetConnectorParameter(3L, connector);
      this.PageControl.SetupDisableMappings(disablingMappings);

      // Setup's initial Start Address values and they don't get saved here
      this.Save(connector);

      this.Loading = false;
    }

    public override void Save(_3S.ElreVia.DeviceObject.IConnector connector)
    {
      // The base values are saved first, so parameters 3, 7 and 10 below end up with this page's
      // values.
      base.Save(connector);

      // Port
      ParameterHelper.GetConnectorParameter(7L, connector).Value = this.PageControl.TcpPortValue;

      // Start address (Not exposed)
      ParameterHelper.GetConnectorParameter(10L, connector).Value = this.PageControl.DisablingMappingsValue;

      // Disabling Mappings
      var parameter = ParameterHelper.GetConnectorParameter(3L, connector);
      parameter.IoMapping.AutomaticIecAddress = false;
      // For example, a disabling-mappings value of 5 gives "%QD5"; because AutomaticIecAddress was
      // just turned off, this address is not reassigned automatically.
      parameter.IoMapping.IecAddress = string.Format(CultureInfo.InvariantCulture, "%QD{0}", this.PageControl.DisablingMappingsValue);
    }
    #endregion Overrides
  }
}
