/*
 * Supplies the editor that ModbusDeviceNX5100IoModuleEditorFactory creates. It shows only a
 * mappings page, with the bus-coupler flag on and the controller-client flag off.
 */
using _3S.ElreVia.Core.Components;

namespace Modbus.Client.ModulePages
{
    [TypeGuid("{753b471c-7cd9-4b4a-9c7a-affdfbe6f546}")]
    public class ModbusDeviceNX5100IoModuleEditor : CodeBaseUI.DeviceEditor.AbstractDeviceEditor
    {
        protected override void CreatePages()
        {
            AddEditorPages(new ModbusDeviceMappingsPage(DeviceEditorFrame, isBusCoupler: true, isControllerClient: false));
        }
    }
}
