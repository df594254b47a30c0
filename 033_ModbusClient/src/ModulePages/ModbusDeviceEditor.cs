/*
 * Supplies the editor that ModbusDeviceEditorFactory creates, and it holds only the general
 * parameters page.
 */
using _3S.ElreVia.Core.Components;

namespace Modbus.Client.ModulePages
{
    [TypeGuid("{306b5272-90c8-4ce6-83c2-96f90fe282ed}")]
    public class ModbusDeviceEditor : CodeBaseUI.DeviceEditor.AbstractDeviceEditor
    {
        protected override void CreatePages()
        {
            AddEditorPages(new ModbusGeneralParametersPage(DeviceEditorFrame));
        }
    }
}
