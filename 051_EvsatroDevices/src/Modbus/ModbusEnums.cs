namespace Evsatro.Devices.Modbus
{
    public enum ModbusDataType
    {
        None = 0,
        Coil = 1,
        InputStatus = 2,
        HoldingRegister = 3,
        InputRegister = 4,
        // Number chosen: the project's address overlap check names this type, no file gives it.
        IntegerInput = 5
    }

    /// <summary>
    /// Values match the Modbus function codes, so they must not be renumbered; UserImplemented = 0
    /// is not a Modbus code.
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
    /// Groups the function codes by direction, e.g. ReadCoils counts as Read, MaskWriteRegister as
    /// MaskWrite.
    /// </summary>
    public enum ModbusFunctionType
    {
        Unknow = 0,
        Read = 1,
        Write = 2,
        ReadWrite = 3,
        MaskWrite = 4,
        // Number chosen: the project's address overlap check names this type, no file gives it.
        IntegerInput = 5
    }
}
