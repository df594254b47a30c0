/*
 * ModbusFunction values equal the standard Modbus function codes, e.g. ReadHoldingRegisters = 3
 * and WriteHoldingRegisters = 16, with 0 reserved for a user-implemented function.
 * ModbusFunctionType groups functions as read, write, read-write or mask-write.
 */
namespace Evsatro.Devices.Modbus
{
    /// <summary>
    /// Enumeração das modbus function
    /// </summary>
    public enum ModbusFunction
    {
        UserImplemented = 0,
        ReadCoils = 1,
        ReadInputStatus = 2,
        ReadHoldingRegisters = 3,
        ReadInputRegisters = 4,
        WriteSingleCoil = 5,
        WriteSingleHoldingRegister = 6,
        ForceMultipleCoils = 15,
        WriteHoldingRegisters = 16,
        MaskWriteRegister = 22,
        ReadWriteHoldingRegisters = 23
    }

    /// <summary>
    /// Enumeração dos modbus function type
    /// </summary>
    public enum ModbusFunctionType
    {
        Unknow = 0,
        Read = 1,
        Write = 2,
        ReadWrite = 3,
        MaskWrite = 4
    }
}
