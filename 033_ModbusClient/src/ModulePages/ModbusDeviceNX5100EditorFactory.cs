/*
 * Decides whether ModbusDeviceNX5100Editor applies to a device. GetMatch returns 1000 only when
 * the ID is "1026 F012" and the module identification has ModuleId "1"; otherwise it returns -1.
 * Create ignores both of its arguments.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace Modbus.Client.ModulePages
{
    [TypeGuid("{bcea51d6-1c53-4def-8032-2dd2038e552e}")]
    public class ModbusDeviceNX5100EditorFactory : IDeviceEditorFactory
    {
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new ModbusDeviceNX5100Editor();
        }

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        public int GetMatch(IDeviceObject deviceObject)
        {
            bool isNx5100 = deviceObject.DeviceIdentification.Id == "1026 F012";
            var isNx5100SlMaster = false;
            if (deviceObject.DeviceIdentification is IModuleIdentification moduleIdentification)
            {
                isNx5100SlMaster = moduleIdentification.ModuleId == "1";
            }

            // Example: ID "1026 F012" without a module identification gives -1. With ModuleId "2"
            // it also gives -1, and ModbusDeviceNX5100IoModuleEditorFactory matches that case
            // instead.
            int match = (isNx5100 && isNx5100SlMaster && deviceObject.DeviceIdentification is IModuleIdentification) ? 1000 : -1;
            return match;
        }
    }
}
