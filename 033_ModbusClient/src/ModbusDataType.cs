namespace Modbus.Client
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The type of the Modbus data: the table of a mapping (the first eight), and the names the
    /// mapping sizes, absolute addresses and request checks give the same tables. A name that
    /// reads or writes the same table as one of the first eight has its value.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "The None value is not permitted.")]
    public enum ModbusDataType
    {
        Boolean = 1,

        DiscreteInput = 2,

        HoldingRegister = 3,

        InputRegister = 4,

        RegisterMask = 5,

        HoldingRegisterMask = 6,

        HoldingRegisterMaskOr = 7,

        AnalogCoding = 8,

        WriteBits = 9,

        WriteMultipleRegisters = 10,

        WriteSingleRegister = 11,

        WriteMask = 12,

        Float = 13,

        HoldingRegisterByte = 14,

        Coils = Boolean,

        ReadBits = Boolean,

        InputCoils = DiscreteInput,

        ReadInputBits = DiscreteInput,

        ReadHoldingResgisters = HoldingRegister,

        ReadInputResgisters = InputRegister,

        HoldingRegisterAndMask = HoldingRegisterMask,

        HoldingRegisterOrMask = HoldingRegisterMaskOr,
    }
}
