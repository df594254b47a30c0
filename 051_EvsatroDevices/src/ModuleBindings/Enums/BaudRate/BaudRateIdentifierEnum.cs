namespace Evsatro.Devices.ModuleBindings.Enums.BaudRate
{
    /// <summary>
    /// Defines specific baud rate identifiers
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum BaudRateIdentifierEnum
    {
        /// <summary>
        /// Identifier numbers are not in rate order. 31250 and 45450 take 10 and 11 while 93750 is
        /// 2, and 5 has no member. Read the rate from the attribute, not from the number.
        /// </summary>
        [BaudRateValue(9600)] Baudrate9600 = 0,
        [BaudRateValue(19200)] Baudrate19200 = 1,
        [BaudRateValue(31250)] Baudrate31250 = 10,
        [BaudRateValue(45450)] Baudrate45450 = 11,
        [BaudRateValue(93750)] Baudrate93750 = 2,
        [BaudRateValue(187500)] Baudrate187500 = 3,
        [BaudRateValue(500000)] Baudrate500000 = 4,
        [BaudRateValue(1500000)] Baudrate1500000 = 6,
        [BaudRateValue(3000000)] Baudrate3000000 = 7,
        [BaudRateValue(6000000)] Baudrate6000000 = 8,
        [BaudRateValue(12000000)] Baudrate12000000 = 9,
    }
}
