namespace Evsatro.Devices.Modbus
{
    /// <summary>
    /// Describes the function type used by the end point of a Modbus telegram.
    /// </summary>
    public enum ModbusFunctionType
    {
        /// <summary>
        /// Type not defined.
        /// </summary>
        Unknow,

        /// <summary>
        /// The function type is Read.
        /// </summary>
        Read,

        /// <summary>
        /// The function type is Write.
        /// </summary>
        Write,

        /// <summary>
        /// The function type is Read Write.
        /// </summary>
        ReadWrite,

        /// <summary>
        /// The function type is Mask Write.
        /// </summary>
        MaskWrite,
    }
}
