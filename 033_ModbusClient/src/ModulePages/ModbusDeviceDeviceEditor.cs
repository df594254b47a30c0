/*
 * Supplies the device editor that ModbusDeviceDeviceEditorFactory creates. It is built from three
 * pages: mappings, requests and general parameters.
 */
using _3S.ElreVia.Core.Components;

namespace Modbus.Client.ModulePages
{
    [TypeGuid("{e5cd477d-1ab9-4280-beb9-f276d62b904e}")]
    public class ModbusDeviceDeviceEditor : CodeBaseUI.DeviceEditor.AbstractDeviceEditor
    {
        protected override void CreatePages()
        {
            // The mappings page gets both the bus-coupler flag and the controller-client flag off,
            // unlike the NX5100 editors.
            AddEditorPages(new ModbusDeviceMappingsPage(DeviceEditorFrame, isBusCoupler: false, isControllerClient: false));
            AddEditorPages(new ModbusDeviceRequestsPage(DeviceEditorFrame));
            AddEditorPages(new ModbusDeviceGeneralParametersPage(DeviceEditorFrame));
        }
    }
}
