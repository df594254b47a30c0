namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Module output type.
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum OutputTypeEnumNextoXpress
    {
        NotConfigured,
        /// <summary>
        /// Same numbers as InputTypeEnumNextoXpress: 1 by order, then the fixed codes 11 and 12,
        /// leaving 2 to 10 without a member.
        /// </summary>
        Voltage_0_to_p10Vdc, Current_0_to_p20mA = 11, Current_p4_to_p20mA = 12
    }
}
