using CodeObject;
using Evsatro.DiagramEditor.Specials.DeviceParameters;

namespace CodeBus.ModbusSerial
{
    /// <summary>
    /// The serial Modbus master below a COM port's interface (DeviceParameterHelper's Modbus COM port).
    /// </summary>
    public static class ModbusMaster
    {
        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, DeviceParameterHelper.ModbusComPortType, DeviceParameterHelper.ModbusComPortId));
    }
}
