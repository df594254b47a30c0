/*
 * Decides whether ModbusDeviceNX5100IoModuleEditor applies to a device. GetMatch returns 1000 when
 * the ID is "1026 F012" and the ModuleId is "2", "3", "4" or "5"; otherwise it returns -1. Create
 * ignores its arguments.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Components;

namespace Modbus.Client.ModulePages
{
    [TypeGuid("{03761a5e-10e4-475c-91a2-1a21879b1852}")]
    public class ModbusDeviceNX5100IoModuleEditorFactory : _3S.ElreVia.DeviceEditor.IDeviceEditorFactory
    {
        public _3S.ElreVia.DeviceEditor.IDeviceEditor Create(_3S.ElreVia.DeviceObject.IDeviceObject deviceObject, _3S.ElreVia.DeviceEditor.HideParameterDelegate paramFilter)
        {
            return new ModbusDeviceNX5100IoModuleEditor();
        }

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        public int GetMatch(_3S.ElreVia.DeviceObject.IDeviceObject deviceObject)
        {
            var isNx5100 = deviceObject.DeviceIdentification.Id == "1026 F012";
            var isIoModule = false;
            var isMaster = false;
            if (deviceObject.DeviceIdentification is _3S.ElreVia.Core.Device.IModuleIdentification module)
            {
                isMaster = module.ModuleId == "1";
                // "1" is in this list but also sets isMaster, which the match below rejects.
                // ModuleId "1" therefore yields -1 here and is matched by
                // ModbusDeviceNX5100EditorFactory instead.
                isIoModule = module.ModuleId == "2" || module.ModuleId == "3" || module.ModuleId == "1" || module.ModuleId == "4" || module.ModuleId == "5";
            }

            // Example: ID "1026 F012" with ModuleId "4" makes isIoModule true and isMaster false,
            // giving 1000. ModuleId "6" leaves isIoModule false, giving -1.
            int match = (isNx5100 && isIoModule && (isMaster == false) && deviceObject.DeviceIdentification is _3S.ElreVia.Core.Device.IModuleIdentification) ? 1000 : -1;
            return match;
        }
    }
}
