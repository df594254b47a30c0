namespace Evsatro.Devices.Modbus
{
    /// <summary>
    /// Describes the Modbus type of data.
    /// </summary>
    public enum ModbusDataType
    {
        /// <summary>
        /// Type not defined.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Represents a coil (%M).
        /// </summary>
        Coil = 0x1,

        /// <summary>
        /// Represents an input status (%M).
        /// </summary>
        InputStatus = 0x2,

        /// <summary>
        /// Represents a holding register (%MW).
        /// </summary>
        HoldingRegister = 0x3,

        /// <summary>
        /// Represents an input register (%MW).
        /// </summary>
        InputRegister = 0x4,
    }
}
