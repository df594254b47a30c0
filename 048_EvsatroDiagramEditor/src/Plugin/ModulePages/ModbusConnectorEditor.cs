/*
 * Builds a connector editor that holds exactly one page, chosen by the device identification's Id.
 * Each of the four recognized Ids maps to its own server, slave, client or master page, and any
 * other Id throws ArgumentException. The page list is filled in the constructor, so the
 * CreatePages override has nothing left to do.
 */
namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    public class ModbusConnectorEditor : BaseConnectorEditor
    {
        public ModbusConnectorEditor(_3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification)
        {
            _3S.ElreVia.DeviceEditor.IEditorPage page;
            switch (deviceIdentification.Id)
            {
                case "1026 F001":
                    page = new ModbusServerPage(this, deviceIdentification);
                    break;
                case "1026 F003":
                    page = new ModbusSlavePage(this, deviceIdentification);
                    break;
                case "1026 F002":
                    page = new ModbusClientPage(this, deviceIdentification);
                    break;
                case "1026 F004":
                    page = new ModbusMasterPage(this, deviceIdentification);
                    break;
                default:
                    throw new System.ArgumentException("Unrecognized Modbus device Id", "deviceIdentification");
            }
            // Pages always ends up as a one-element array, holding the page selected above.
            Pages = new _3S.ElreVia.DeviceEditor.IEditorPage[] { page };
        }

        protected override void CreatePages()
        {
        }
    }
}
