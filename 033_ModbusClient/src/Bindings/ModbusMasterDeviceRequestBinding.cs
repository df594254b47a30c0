/*
 * Adds no members; every request parameter and verifier rule comes from BaseRequestBinding, and
 * the attributes attach it to the master device.
 */
using CodeUtil;
using CodeBase;
using CodeBase.DeviceBinding;
using Modbus.Client.Bindings.Verifiers;
using ImportExport.Attributes;
using CodeBase.Mappings;
using CodeBase.Translation;

namespace Modbus.Client.Bindings
{
    [DeviceBind("1026 F014", "0")]
    [ConnectorBind("Pelrito.MB_MASTER")]
    [ParametersListHeader(40000L)]
    [DeviceExportable("ModbusMasterDeviceRequest")]
    public class ModbusMasterDeviceRequestBinding : BaseRequestBinding
    {
    }
}
