/*
 * Master counterpart of ModbusClientBinding: it inherits the task cycle and diagnostic variable
 * from BaseModbusBinding and adds two parameters.
 */
using System;
using CodeBase;
using CodeBase.DeviceBinding;
using CodeBase.Translation;
using CodeUtil;
using ImportExport.Attributes;

namespace Modbus.Client.Bindings
{
    /// <summary>
    /// Modbus Master device binding class
    /// </summary>
    [DeviceBind("1026 F014", "")]
    [ConnectorBind("Pelrito.MB_MASTER")]
    [DeviceExportable("ModbusMaster")]
    public class ModbusMasterBinding : BaseModbusBinding
    {
        #region Parameter

        /// <summary>
        /// On the master, parameter 4 is SendDelay, whereas ModbusClientBinding binds the same slot
        /// to ConnectionMode.
        /// </summary>
        [ParameterBind(4L)]
        [Exportable]
        public Int32 SendDelay { get; set; }

        /// <summary>
        /// Typed as a string, unlike SendDelay.
        /// </summary>
        [ParameterBind(5L)]
        [Exportable]
        public String MinimumInterframe { get; set; }

        #endregion
    }
}
