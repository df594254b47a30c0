/*
 * Adds no members; its attributes configure it, BaseMappingBinding supplies behaviour, and
 * ModbusClientDeviceBinding's mask and overlap verifiers name this type.
 */
using CodeUtil;
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using Modbus.Client.Bindings;
using ImportExport.Attributes;

namespace Modbus.Client.Bindings
{
    [DeviceBind("1026 F012", "0")]
    [ConnectorBind("Pelrito.MB_CLIENT")]
    [ParametersListHeader(10000L)]
    [Point(10002L, 1, 6)]
    [DeviceExportable("ModbusClientDeviceMapping")]
    public class ModbusClientDeviceMappingBinding : BaseMappingBinding
    {
    }
}
