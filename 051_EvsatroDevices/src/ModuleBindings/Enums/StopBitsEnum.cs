namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// USB-C110 supported UART stop bit constant values
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum StopBitsEnum
    {
        /// <summary>
        /// Values are explicit. StopBits1_5 is 3, so for that member the number is not the stop-bit
        /// count.
        /// </summary>
        StopBits1 = 1,
        StopBits2 = 2,
        StopBits1_5 = 3
    }
}
