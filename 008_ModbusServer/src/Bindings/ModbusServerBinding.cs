/*
 * Describes a Modbus server device's configurable parameters and an empty mapping type tied to the
 * same device and connector tags. Each property carries a ParameterBind whose first argument
 * equals its PositionId. GetListenPorts reports the one port the server listens on, taken from
 * TcpPort.
 */
using System.Collections.Generic;
using CodeBase.DeviceBinding;
using CodeBase.DeviceBinding.DefaultAccessProviders;
using CodeBase.Mappings.Verifiers;
using CodeBase.Verifiers;
using Protocols.Verifiers;
using ImportExport.Attributes;

namespace Modbus.Server.Bindings
{
    [DeviceBind("1026 G001")]
    [ConnectorBind( "Nexto.MB_SERVER" )]
    [OverlapIndexVerifier(10002, 2, typeof(ModbusServerMappingBinding))]
    [DeviceExportable("ModbusServer")]
    public class ModbusServerBinding : BaseDeviceBinding, IDeviceDiagnostic, IListenVerifier
    {
        [ParameterBind(0, 0)]
        [PositionId(0)]
        [Exportable]
        public int TcpPort { get; set; }

        [ParameterBind(4, 0)]
        [PositionId(4)]
        [Exportable]
        public ModbusProtocol ConnectionMode { get; set; }

        [ParameterBind(2, 1)]
        [PositionId(2)]
        [Exportable]
        public int TaskCycle { get; set; }

        [ParameterBind(3, 1)]
        [PositionId(3)]
        [Exportable]
        public int ConnectionInactivityTimeOut { get; set; }

        [ParameterBind(5, 2)]
        [PositionId(5)]
        [IPAddressAccessProvider]
        [Exportable]
        public string WriteFilterIPAddress { get; set; }

        [ParameterBind(6, 2)]
        [PositionId(6)]
        [IPAddressAccessProvider]
        [Exportable]
        public string WriteFilterMask { get; set; }

        [ParameterBind(7, 2)]
        [PositionId(7)]
        [IPAddressAccessProvider]
        [Exportable]
        public string ReadFilterIPAddress { get; set; }

        [ParameterBind(8, 2)]
        [PositionId(8)]
        [IPAddressAccessProvider]
        [Exportable]
        public string ReadFilterMask { get; set; }

        public IEnumerable<ListenDescription> GetListenPorts()
        {
            // Reports exactly one entry with protocol "TCP" whatever ConnectionMode holds, so
            // RtuOverTcp also shows as TCP; PositionId 0 matches TcpPort's own PositionId.
            yield return new ListenDescription() { Protocol = "TCP", Port = TcpPort, PositionId = 0 };
        }
    }

    [DeviceBind("1026 G001")]
    [ConnectorBind("Nexto.MB_SERVER")]
    [ParametersListHeader(10000)]
    [Point(10002, 0, 5)]
    [DeviceExportable("ModbusServerMapping")]
    public class ModbusServerMappingBinding : BaseMappingBinding
    {
    }
}
