/*
 * Editor page for the TCP server device type (category 43111), using a single grid. The
 * constructor sets up the grid headers and reads MaxChildCount from a throwaway device to set the
 * mapping count. Reload binds the port (parameter 5), disabling mappings (3) and protocol (4) to
 * the page control, then calls Save at once so the values the control derives are written back to
 * the connector. Save writes the control values into those parameters and fixes the IEC address of
 * parameter 3.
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

  [_3S.ElreVia.Core.Components.TypeGuid("{500f8c2f-0d38-4ec6-a582-3d4382e3497b}")]
  public class ModbusServerPage : ModbusCommonPage
  {
    #region ctor
    
    public ModbusServerPage(IConnectorEditor editor, IDeviceIdentification deviceIdentification)
      : base(editor, new Evsatro.Forms.ModbusPageControl(deviceIdentification.Id))
    {
      this.SetupSingleGridColumnHeaders(43111, deviceIdentification);

      // The device is created only so its data wrapper can report MaxChildCount.
      _3S.ElreVia.DeviceObject.IDeviceObject modbusServerDevice = AP.Deps.DeviceHelper.CreateDevice(43111, deviceIdentification.Id, deviceIdentification.Version);
      this.InitNumMappings(new ModbusTcpServerData(modbusServerDevice).MaxChildCount);
    }
    #endregion ctor

    #region Properties

    #region IEditorPage
    public override string PageIdentifier
    {
      get
      {
        return "ModbusServerParameterEditor";
      }
    }
    public override string PageName
    {
      get
      {
        return Strings.ModbusServerPage_Title;
      }
    }
    #endregion IEditorPage

    #endregion Properties

    #region Overrides
    public override void Reload(_3S.ElreVia.DeviceObject.IConnector connector)
    {
      base.Reload(connector);

      this.Loading = true;

      _3S.ElreVia.DeviceObject.IParameter tcpPort = ParameterHelper.GetConnectorParameter(5L, connector);
      this.PageControl.SetupTcpPort(tcpPort);

      _3S.ElreVia.DeviceObject.IParameter disablingMappings = ParameterHelper.GetConnectorParameter(3L, connector);
      this.PageControl.SetupDisableMappings(disablingMappings);

      _3S.ElreVia.DeviceObject.IParameter protocol = ParameterHelper.GetConnectorParameter(4L, connector);
      this.PageControl.SetupProtocol(protocol);

      // Setup's initial Start Address values and they don't get saved here
      this.Save(connector);

      this.Loading = false;
    }

    public override void Save(_3S.ElreVia.DeviceObject.IConnector connector)
    {
      // Base values are written first, so the assignments below win for parameters 3, 4, 5 and 10.
      base.Save(connector);

      // Port
      ParameterHelper.GetConnectorParameter(5L, connector).Value = this.PageControl.TcpPortValue;

      // Start address (Not exposed)
      ParameterHelper.GetConnectorParameter(10L, connector).Value = this.PageControl.DisablingMappingsValue;

      // Disabling Mappings
      var parameter = ParameterHelper.GetConnectorParameter(3L, connector);
      // With automatic addressing off, the mapping is pinned to an output double word numbered by
      // the disabling-mappings value; a value of 12 gives "%QD12". Parameter 10 receives the same
      // value, so the two stay in step.
      parameter.IoMapping.AutomaticIecAddress = false;
      parameter.IoMapping.IecAddress = string.Format(CultureInfo.InvariantCulture, "%QD{0}", this.PageControl.DisablingMappingsValue);

      // Protocol
      ParameterHelper.GetConnectorParameter(4L, connector).Value = this.PageControl.ProtocolValue;
    }
    #endregion Overrides
  }
}
