using System;
using System.Xml.Serialization;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
    /// <summary>
    /// Class that represents a Modbus RTU Slave connection.
    /// </summary>
    [Serializable]
    public class ModbusRtuSlaveData : ModbusDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusRtuSlaveData"/> class.
        /// </summary>
        public ModbusRtuSlaveData()
            : base("1026 F003")
        {
            // Empty Code.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusRtuSlaveData"/> class.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration DeviceData.</param>
        public ModbusRtuSlaveData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration, "1026 F003")
        {
            // Empty Code.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusRtuSlaveData"/> class.
        /// </summary>
        /// <param name="device">The DeviceObject.</param>
        public ModbusRtuSlaveData(IDeviceObject device)
            : base(device, "1026 F003")
        {
        }

        /// <summary>
        /// Gets a value indicating whether it is serial.
        /// </summary>
        [XmlIgnore]
        protected override bool IsSerial => true;
    }
}
