/*
 * Describes a Modbus slave device's parameters and an empty mapping type that shares its device
 * and connector tags. It is laid out like the server bindings but has a slave address and reports
 * no listen ports.
 */
using CodeBase.DeviceBinding;
using CodeBase.Mappings.Verifiers;
using CodeBase.Verifiers;
using ImportExport.Attributes;

namespace Modbus.Server.Bindings
{
    [DeviceBind("1026 G003")]
    [ConnectorBind( "Nexto.MB_SLAVE" )]
    [OverlapIndexVerifier(10002, 2, typeof(ModbusSlaveMappingBinding))]
    [DeviceExportable("ModbusSlave")]
    public class ModbusSlaveBinding : BaseDeviceBinding, IDeviceDiagnostic
    {
        [ParameterBind( 7, 0 )]
        [PositionId( 7 )]
        [Exportable]
        public int SlaveAddress { get; set; }

        /// <summary>
        /// TaskCycle, SendDelay and MinimumInterframe are held as strings, unlike the integer
        /// TaskCycle on the server binding.
        /// </summary>
        [ParameterBind( 2, 1 )]
        [PositionId( 2 )]
        [Exportable]
        public string TaskCycle { get; set; }

        [ParameterBind( 4, 1 )]
        [PositionId( 4 )]
        [Exportable]
        public string SendDelay { get; set; }

        [ParameterBind( 5, 1 )]
        [PositionId( 5 )]
        [Exportable]
        public string MinimumInterframe { get; set; }
    }

    [DeviceBind("1026 G003")]
    [ConnectorBind("Nexto.MB_SLAVE")]
    [ParametersListHeader(10000)]
    [Point(10002, 0, 5)]
    [DeviceExportable("ModbusSlaveMapping")]
    public class ModbusSlaveMappingBinding : BaseMappingBinding
    {
    }
}
