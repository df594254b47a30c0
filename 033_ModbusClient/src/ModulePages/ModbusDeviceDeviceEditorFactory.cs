/*
 * Decides whether ModbusDeviceDeviceEditor applies to a device, and creates that editor when it
 * does. GetMatch returns 1000 only when the identification is a module identification and either
 * the ID is "1026 F014", or the ID is "1026 F012" and the ModuleId is not "1" through "5". Every
 * other device gets -1.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace Modbus.Client.ModulePages
{
    [TypeGuid("{b1b57b78-fec7-4eba-986b-5deb175917f2}")]
    public class ModbusDeviceDeviceEditorFactory : IDeviceEditorFactory
    {
        /// <summary>
        /// Both arguments are ignored, and each call returns a new editor.
        /// </summary>
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new ModbusDeviceDeviceEditor();
        }

        public int GetMatch(IDeviceObject deviceObject)
        {
            bool isNx2030 = deviceObject.DeviceIdentification.Id == "1026 F012";
            bool isNx2000 = deviceObject.DeviceIdentification.Id == "1026 F014";
            bool isTcpSlave = false;
            bool isSerialSlave = false;
            if (deviceObject.DeviceIdentification is IModuleIdentification moduleIdentification)
            {
                isTcpSlave = moduleIdentification.ModuleId == "1";
                isSerialSlave = moduleIdentification.ModuleId == "2"
                                     || moduleIdentification.ModuleId == "3"
                                     || moduleIdentification.ModuleId == "4"
                                     || moduleIdentification.ModuleId == "5";
            }

            // Example: ID "1026 F012" with ModuleId "7" gives 1000, while ModuleId "3" gives -1.
            // ID "1026 F014" gives 1000 for any ModuleId.
            int match = (((isNx2030 && !isSerialSlave && !isTcpSlave) || isNx2000) && deviceObject.DeviceIdentification is IModuleIdentification) ? 1000 : -1;
            return match;
        }
    }
}
