/*
 * Data for a Modbus TCP server device. Each constructor passes the identifier "1026 F001" to
 * ModbusDataBase, and IsSerial is false; everything else, including verification, is inherited
 * from the base class.
 */
using System;

using _3S.ElreVia.DeviceObject;

using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
    [System.Serializable]
    public class ModbusTcpServerData : ModbusDataBase
    {
        public ModbusTcpServerData()
            : base(@"1026 F001")
        {
        }

        public ModbusTcpServerData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration, @"1026 F001")
        {
        }

        public ModbusTcpServerData(IDeviceObject device)
            : base(device, @"1026 F001")
        {
        }

        [System.Xml.Serialization.XmlIgnore]
        protected override bool IsSerial
        {
            // Fixed to false, so serial-only handling in ModbusDataBase never applies to this
            // device.
            get
            {
                return false;
            }
        }
    }
}
