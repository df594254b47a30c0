namespace Evsatro.Devices.Modbus
{
    /// <summary>
    /// Enumeração dos modbus data type
    /// </summary>
    public enum ModbusDataType
    {
        /// <summary>
        /// None marks no type. The other four match the Modbus data tables.
        /// </summary>
        None,
        Coil,
        InputStatus,
        HoldingRegister,
        InputRegister
    }
}
