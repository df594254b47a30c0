using CodeObject;
using Evsatro.DiagramEditor.Specials.DeviceParameters;

namespace CodeBus.ModbusSerial
{
    /// <summary>
    /// The serial Modbus interface of a controller's COM port, the parent of the serial Modbus master (DeviceParameterHelper's Modbus interface).
    /// </summary>
    public static class ModbusCom
    {
        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, DeviceParameterHelper.ModbusInterfaceType, DeviceParameterHelper.ModbusInterfaceId));
    }
}
