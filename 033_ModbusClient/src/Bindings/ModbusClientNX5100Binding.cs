using System;
using System.Net;
using CodeUtil;
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.DeviceBinding.DefaultAccessProviders;
using CodeBase.Translation;
using CodeBase.Verifiers;
using CodeBase.Mappings.Verifiers;
using Modbus.Client.Bindings;
using ImportExport.Attributes;
using Modbus.Client.Bindings.Verifiers;
using CodeBase.Grid;

namespace Modbus.Client.Bindings
{
    /// <summary>
    /// Modbus Client device binding class
    /// </summary>
    [DeviceBind("1026 F012", "1")]
    [ConnectorBind("Pelrito.MB_CLIENT")]
    [HoldingRegisterMaskVerifier(10002, 2, typeof(ModbusClientNX5100MappingBinding))]
    [OverlapIndexVerifier(10002L, 3, typeof(ModbusClientNX5100MappingBinding))]
    [DeviceExportable("ModbusClientDeviceNX5100")]
    [RequestsVerifier()]
    public class ModbusClientNX5100Binding : BaseModbusDeviceBinding
    {
        #region Parameter

        /// <summary>
        /// Gets or sets the IP address of modbus client.
        /// </summary>
        /// <value>The IP Address.</value>
        [ParameterBind(3L, 0)]
        [PositionId(3L)]
        [IPAddressVerifier(3L)]
        [IPAddressAccessProvider()]
        [Exportable]
        public String IPAddress { get; set; }

        /// <summary>
        /// Gets the subnetwork mask of modbus client.
        /// </summary>
        /// <value>The Subnetwork Mask.</value>
        [ParameterBind(8L, 0)]
        [PositionId(8L)]
        [IPAddressAccessProvider()]
        [Exportable]
        public String SubnetworkMask { get; set; }

        /// <summary>
        /// Gets the gateway address of modbus client.
        /// </summary>
        /// <value>The Gateway Address.</value>
        [ParameterBind(9L, 0)]
        [PositionId(9L)]
        [IPAddressVerifier(9L)]
        [IPAddressAccessProvider()]
        [Exportable]
        public String GatewayAddress { get; set; }

        /// <summary>
        /// Gets or sets the tcp port of modbus client.
        /// </summary>
        /// <value>The TCP port.</value>
        [ParameterBind(4L, 0)]
        [PositionId(4L)]
        [Exportable]
        public Int32 TcpPort { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of requests that are send at the same time.
        /// </summary>
        /// <value>The maximum number of simultaneous request.</value>
        [ParameterBind(5L, 1)]
        [Exportable]
        public Int32 MaximumSimultaneousRequest { get; set; }

        /// <summary>
        /// Gets or sets the communication timeout
        /// </summary>
        /// <value>The communication timeout.</value>
        [ParameterBind(1L, 1)]
        [Exportable]
        public override Int32 CommunicationTimeOut { get; set; }

        /// <summary>
        /// Gets or sets the connection mode.
        /// </summary>
        /// <value>The connection mode.</value>
        [ParameterBind(7L, 1)]
        [Exportable]
        public ConnectionMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the inactive time before closing the connection.
        /// </summary>
        /// <value>The inactive time.</value>
        [ParameterBind(6L, 1)]
        [Exportable]
        public Int32 InactiveTime { get; set; }

        #endregion
    }
}
