namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Module input type
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum InputTypeEnumNextoXpress
    {
        NotConfigured,
        /// <summary>
        /// Voltage_0_to_p10Vdc is 1 by order. The current ranges keep the fixed codes 11 and 12, so
        /// 2 to 10 have no member.
        /// </summary>
        Voltage_0_to_p10Vdc, Current_0_to_p20mA = 11, Current_p4_to_p20mA = 12
    }
}
