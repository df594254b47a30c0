/*
 * Builds the connector editor for the four built-in Modbus device types, choosing its one page by
 * the identification Id: server, slave, client or master. Any other Id throws, and CreatePages
 * stays empty so the base class adds no pages of its own.
 */
using System;

namespace Evsatro.DiagramEditor.ModulePages
{
  #region Using Directives

  using _3S.ElreVia.DeviceEditor;

  #endregion

  public class ModbusConnectorEditor : BaseConnectorEditor
  {
    #region ctor

    public ModbusConnectorEditor(_3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification)
    {
      switch (deviceIdentification.Id)
      {
        case "1026 F001":
          this.Pages = new IEditorPage[] { new ModbusServerPage(this, deviceIdentification) };
          break;

        case "1026 F003":
          this.Pages = new IEditorPage[] { new ModbusSlavePage(this, deviceIdentification) };
          break;

        case "1026 F002":
          this.Pages = new IEditorPage[] { new ModbusClientPage(this, deviceIdentification) };
          break;

        case "1026 F004":
          this.Pages = new IEditorPage[] { new ModbusMasterPage(this, deviceIdentification) };
          break;

        default:
          // DetectModbusDevice in the factory returns an identification only for these four Ids,
          // so editors created there never reach this branch.
          throw new ArgumentException("Unrecognized Modbus device Id", nameof(deviceIdentification));
      }
    }
    #endregion ctor

    #region Additional
    protected override void CreatePages()
    {
      // Tell base class not to create any additional pages
    }
    #endregion Additional
  }
}
