namespace Evsatro.Devices.Modbus
{
    /// <summary>
    /// Modbus function code.
    /// </summary>
    /// <remarks>
    /// Code 0 is only valid when function is implemented in the application.
    /// The other implementations are intentionally mapped to equal their respective function codes.
    /// https://blog.rapid7.com/2011/12/01/modbus-part-1-basics/
    /// </remarks>
    public enum ModbusFunction
    {
        /// <summary>
        /// Function provided by the application.
        /// </summary>
        UserImplemented = 0,

        /// <summary>
        /// Reads the ON/OFF status of discrete Coils on the server.
        /// </summary>
        ReadCoils = 1,

        /// <summary>
        /// Reads the ON/OFF Input status of discrete contacts (discrete inputs) on the server.
        /// </summary>
        ReadInputStatus = 2,

        /// <summary>
        /// Reads the Holding registers on the server.
        /// </summary>
        ReadHoldingRegisters = 3,

        /// <summary>
        /// Reads the Input registers on the server.
        /// </summary>
        ReadInputRegisters = 4,

        /// <summary>
        /// Forces a single Coil to either ON or OFF.
        /// </summary>
        WriteSingleCoil = 5,

        /// <summary>
        /// Presets a value into a single Holding register.
        /// </summary>
        WriteSingleHoldingRegister = 6,

        /// <summary>
        /// Forces each <see cref="Coil"/> in a sequence of Coils to either ON or OFF on the server.
        /// </summary>
        /// <remarks>
        /// Synonym: Force Multiple Coils.
        /// </remarks>
        ForceMultipleCoils = 15,

        /// <summary>
        /// Presets values into a sequence of Holding registers.
        /// </summary>
        WriteHoldingRegisters = 16,

        /// <summary>
        /// Modifies the contents of a specified Holding register using a combination of an AND mask, an OR mask, and the register's current contents.
        /// </summary>
        /// <remarks>
        /// (result = current_value AND AND_mask OR (OR_mask AND (NOT AND_mask)).
        /// </remarks>
        MaskWriteRegister = 22,

        /// <summary>
        /// Performs a combination of one read operation and one write operation in a single Modbus transaction. 
        /// </summary>
        /// <remarks>
        /// The write operation is performed before the read.
        /// </remarks>
        ReadWriteHoldingRegisters = 23,
    }
}
