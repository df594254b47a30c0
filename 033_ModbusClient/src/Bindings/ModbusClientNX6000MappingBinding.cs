using CodeUtil;
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using Modbus.Client.Bindings;
using ImportExport.Attributes;

namespace Modbus.Client.Bindings
{
    /// <summary>
    /// Modbus Client device mapping binding class
    /// </summary>
    [DeviceBind("1026 F012", "4")]
    [ConnectorBind("Pelrito.NX5100_DEVICE")]
    [ParametersListHeader(10000L)]
    [Point(10002L, 1, 6)]
    [DeviceExportable("ModbusClientNX6000Mapping")]
    public class ModbusClientNX6000MappingBinding : BaseMappingBinding
    {
    }
}
