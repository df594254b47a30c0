using CodeUtil;
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.Translation;
using ImportExport.Attributes;

namespace Modbus.Client.Bindings
{
    /// <summary>
    /// Modbus Client device binding class
    /// </summary>
    [DeviceBind("1026 F012", "")]
    [ConnectorBind("Pelrito.MB_CLIENT")]
    [DeviceExportable("ModbusClient")]
    public class ModbusClientBinding : BaseModbusBinding
    {
        #region Parameter

        /// <summary>
        /// Gets or sets the communication protocol.
        /// </summary>
        /// <value>The connection mode.</value>
        [ParameterBind(4L)]
        [Exportable]
        public ModbusProtocol ConnectionMode { get; set; } 

        #endregion
    }
}
