/*
 * Decides whether ModbusDeviceEditor applies to a device. GetMatch returns 1000 when the ID is
 * "1026 F012" or "1026 F014" and the identification is not a module identification; otherwise it
 * returns -1. Create ignores its arguments.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace Modbus.Client.ModulePages
{
    [TypeGuid("{cc142a5e-d4a8-4737-a85b-f9f130fbeccd}")]
    public class ModbusDeviceEditorFactory : IDeviceEditorFactory
    {
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new ModbusDeviceEditor();
        }

        public int GetMatch(IDeviceObject deviceObject)
        {
            bool isNx2030 = deviceObject.DeviceIdentification.Id == "1026 F012";
            bool isNx2000 = deviceObject.DeviceIdentification.Id == "1026 F014";
            // The other factories require a module identification, so for these IDs this factory
            // and they never both return 1000.
            int match = ((isNx2030 || isNx2000) && !(deviceObject.DeviceIdentification is IModuleIdentification)) ? 1000 : -1;
            return match;
        }
    }
}
