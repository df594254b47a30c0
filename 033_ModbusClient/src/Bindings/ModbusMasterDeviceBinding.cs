/*
 * Per-device binding for the master. Its class attributes attach mask and overlap-index verifiers
 * tied to ModbusMasterDeviceMappingBinding, plus a request verifier. Unlike the client device
 * bindings, it has no IP or TCP settings, only a timeout and a retry count.
 */
using System;
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.Translation;
using CodeBase.Verifiers;
using CodeBase.Mappings.Verifiers;
using CodeUtil;
using Modbus.Client.Bindings;
using ImportExport.Attributes;
using Modbus.Client.Bindings.Verifiers;
using CodeBase.Grid;

namespace Modbus.Client.Bindings
{
    /// <summary>
    /// Modbus Master device binding class
    /// </summary>
    [DeviceBind("1026 F014", "0")]
    [ConnectorBind("Pelrito.MB_MASTER")]
    [HoldingRegisterMaskVerifier(10002L, 2, typeof(ModbusMasterDeviceMappingBinding))]
    [OverlapIndexVerifier(10002L, 3, typeof(ModbusMasterDeviceMappingBinding))]
    [DeviceExportable("ModbusMasterDevice")]
    [RequestsVerifier()]
    public class ModbusMasterDeviceBinding : BaseModbusDeviceBinding
    {
        #region Parameter
        /// <summary>
        /// Bound to (1L, 0); the client device bindings bind their timeout to (1L, 1).
        /// </summary>
        [ParameterBind(1L, 0)]
        [Exportable]
        public override Int32 CommunicationTimeOut { get; set; }

        /// <summary>
        /// Shares parameter 3 with the clients' IPAddress.
        /// </summary>
        [ParameterBind(3L, 0)]
        [Exportable]
        public Int32 MaximumNumberOfRetries { get; set; }

        #endregion
    }
}
