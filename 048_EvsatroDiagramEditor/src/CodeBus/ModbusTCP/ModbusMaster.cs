using CodeObject;
using Evsatro.DiagramEditor.Specials.DeviceParameters;

namespace CodeBus.ModbusTCP
{
    /// <summary>
    /// The Modbus TCP master below an Ethernet adapter (DeviceParameterHelper's Modbus TCP master).
    /// </summary>
    public static class ModbusMaster
    {
        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, DeviceParameterHelper.ModbusTcpMasterType, DeviceParameterHelper.ModbusTcpMasterId));
    }
}
