/*
 * Adds no members; the request fields, their verifiers and the skip of offsets 4 and 7 in
 * AllowVerify all come from BaseRequestBinding.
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
    [DeviceBind("1026 F012", "0")]
    [ConnectorBind("Pelrito.MB_CLIENT")]
    [ParametersListHeader(40000L)]
    [DeviceExportable("ModbusClientDeviceRequest")]
    public class ModbusClientDeviceRequestBinding : BaseRequestBinding
    {
    }
}
