/*
 * Same as ModbusClientDeviceRequestBinding except for the DeviceBind variant "1", which matches
 * ModbusClientNX5100Binding; all request logic is inherited.
 */
using CodeBase;
using CodeBase.DeviceBinding;
using CodeUtil;
using ImportExport.Attributes;
using Modbus.Client.Bindings.Verifiers;
using CodeBase.Translation;
using CodeBase.Mappings;

namespace Modbus.Client.Bindings
{
    [DeviceBind("1026 F012", "1")]
    [ConnectorBind("Pelrito.MB_CLIENT")]
    [ParametersListHeader(40000L)]
    [DeviceExportable("ModbusClientNX5100Request")]
    public class ModbusClientNX5100RequestBinding : BaseRequestBinding
    {
    }
}
