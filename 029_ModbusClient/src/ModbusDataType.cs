namespace Modbus.Client
{
    using System.Diagnostics.CodeAnalysis;
    using CodeBase.Grid;

    /// <summary>
    /// The type of the Modbus data.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "The None value is not permitted.")]
    public enum ModbusDataType
    {
        /// <summary>
        /// Coil Read. Only data read.
        /// </summary>
        [DescriptionLocalized(typeof(Strings), "ModbusDataType_CoilRead")]
        CoilRead = 1,

        /// <summary>
        /// Input status. Only data read.
        /// </summary>
        [DescriptionLocalized(typeof(Strings), "ModbusDataType_InputStatus")]
        InputStatus = 2,

        /// <summary>
        /// Holding register read. Only data read.
        /// </summary>
        [DescriptionLocalized(typeof(Strings), "ModbusDataType_HoldingRegisterRead")]
        HoldingRegisterRead = 3,

        /// <summary>
        /// Input register. Only data read.
        /// </summary>
        [DescriptionLocalized(typeof(Strings), "ModbusDataType_InputRegister")]
        InputRegister = 4,

        /// <summary>
        /// Coil Write. Only data write.
        /// </summary>
        [DescriptionLocalized(typeof(Strings), "ModbusDataType_CoilWrite")]
        CoilWrite = 5,

        /// <summary>
        /// Holding register Write. Only data write.
        /// </summary>
        [DescriptionLocalized(typeof(Strings), "ModbusDataType_HoldingRegisterWrite")]
        HoldingRegisterWrite = 6,

        /// <summary>
        /// Holding Register Mask Or. Only data write.
        /// </summary>
        [DescriptionLocalized(typeof(Strings), "ModbusDataType_HoldingRegisterMaskOr")]
        HoldingRegisterMaskOr = 7,

        /// <summary>
        /// Holding Register Mask And. Only data write.
        /// </summary>
        [DescriptionLocalized(typeof(Strings), "ModbusDataType_HoldingRegisterMaskAnd")]
        HoldingRegisterMaskAnd = 8
    }
}
