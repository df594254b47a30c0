namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// USB-C110 supported UART parity constant values
    /// </summary>
    public enum ParityEnum
    {
        /// <summary>
        /// Implicit values 0 to 4; ParityNone is 0 and is the default.
        /// </summary>
        ParityNone,
        ParityOdd,
        ParityEven,
        ParityMark,
        ParitySpace
    }
}
