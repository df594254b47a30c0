using CodeUtil;
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using Modbus.Client.Bindings;
using ImportExport.Attributes;

namespace Modbus.Client.Bindings
{
    /// <summary>
    /// Modbus Master device mapping binding class
    /// </summary>
    [DeviceBind("1026 F014", "0")]
    [ConnectorBind("Pelrito.MB_MASTER")]
    [ParametersListHeader(10000L)]
    [Point(10002L, 1, 6)]
    [DeviceExportable("ModbusMasterDeviceMapping")]
    public class ModbusMasterDeviceMappingBinding : BaseMappingBinding
    {
    }
}
