/*
 * Lists the Modbus function codes a request can use. Each member's value equals its function code
 * number, e.g. FC16 = 16, and each carries a localized description that the verifiers put into
 * their messages. The enum has no zero member, so default(ModbusFunction) is not one of the
 * defined codes.
 */
using CodeBase.Grid;

namespace Modbus.Client.Bindings
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "The None value is not defined in device description.")]
    public enum ModbusFunction
    {
        [DescriptionLocalized(typeof(Strings), "ModbusFunction_ReadCoils")]
        FC01 = 1,

        [DescriptionLocalized(typeof(Strings), "ModbusFunction_ReadInputStatus")]
        FC02 = 2,

        [DescriptionLocalized(typeof(Strings), "ModbusFunction_ReadHoldingRegisters")]
        FC03 = 3,

        [DescriptionLocalized(typeof(Strings), "ModbusFunction_ReadInputRegisters")]
        FC04 = 4,

        [DescriptionLocalized(typeof(Strings), "ModbusFunction_WriteSingleCoil")]
        FC05 = 5,

        [DescriptionLocalized(typeof(Strings), "ModbusFunction_WriteSingleHoldingRegister")]
        FC06 = 6,

        [DescriptionLocalized(typeof(Strings), "ModbusFunction_ForceMultipleCoils")]
        FC15 = 15,

        [DescriptionLocalized(typeof(Strings), "ModbusFunction_WriteHoldingRegisters")]
        FC16 = 16,

        /// <summary>
        /// The verifiers treat FC22 as a write-only code that takes exactly one item.
        /// </summary>
        [DescriptionLocalized(typeof(Strings), "ModbusFunction_MaskWriteRegister")]
        FC22 = 22,

        [DescriptionLocalized(typeof(Strings), "ModbusFunction_ReadWriteHoldingRegisters")]
        FC23 = 23,
    }
}
