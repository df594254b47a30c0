namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// USB-C110 supported UART receive trigger level constant values
    /// 1 ---> Raise event when data arrives
    /// 4 ---> Raise event when 4 bytes arrives
    /// 8 ---> Raise event when 8 bytes arrives
    /// 14 --> Raise event when 14 bytes arrives
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum UartRxThresholdEnum
    {
        /// <summary>
        /// Each value equals the byte threshold given in the summary, so the numbers are not
        /// sequential. The value 0, the default for an unset field, has no member.
        /// </summary>
        RxThreshold1 = 1,
        RxThreshold4 = 4,
        RxThreshold8 = 8,
        RxThreshold14 = 14
    }
}
