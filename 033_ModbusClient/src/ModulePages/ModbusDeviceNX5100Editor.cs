/*
 * Supplies the editor that ModbusDeviceNX5100EditorFactory creates. General parameters come first,
 * then a mappings page with both the bus-coupler and controller-client flags on, then requests.
 */
using _3S.ElreVia.Core.Components;

namespace Modbus.Client.ModulePages
{
    [TypeGuid("{0e321133-be48-48b3-9ae5-e3169512363c}")]
    public class ModbusDeviceNX5100Editor : CodeBaseUI.DeviceEditor.AbstractDeviceEditor
    {
        protected override void CreatePages()
        {
            AddEditorPages(new ModbusNX5100GeneralParametersPage(DeviceEditorFrame));
            AddEditorPages(new ModbusDeviceMappingsPage(DeviceEditorFrame, isBusCoupler: true, isControllerClient: true));
            AddEditorPages(new ModbusDeviceRequestsPage(DeviceEditorFrame));
        }
    }
}
