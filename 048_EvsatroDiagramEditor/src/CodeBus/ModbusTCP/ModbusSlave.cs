using CodeObject;
using Evsatro.DiagramEditor.Specials.DeviceParameters;

namespace CodeBus.ModbusTCP
{
    /// <summary>
    /// The Modbus TCP slave below an Ethernet adapter, of the Modbus TCP master's type.
    /// </summary>
    public static class ModbusSlave
    {
        /// <summary>No file gives the slave's id: it was chosen here, the one after the master's ("0000 0003").</summary>
        public const string DeviceId = "0000 0004";

        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, DeviceParameterHelper.ModbusTcpMasterType, DeviceId));
    }
}
