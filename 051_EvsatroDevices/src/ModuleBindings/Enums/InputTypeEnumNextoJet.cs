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
    public enum InputTypeEnumNextoJet
    {
        NotConfigured,
        /// <summary>
        /// Voltage_0_to_p10Vdc to Current_p4_to_p20mA take 1 to 4 by order. Value 5 has no member,
        /// and Voltage_n5_to_p5Vdc is 6.
        /// </summary>
        Voltage_0_to_p10Vdc, Voltage_n10_to_p10Vdc, Current_0_to_p20mA, Current_p4_to_p20mA, Voltage_n5_to_p5Vdc = 6
    }
}
