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
    public enum InputTypeEnumNextoJet2
    {
        NotConfigured,
        /// <summary>
        /// Voltage_0_to_p10Vdc is 1 by order. Members that share a number, here 3, compare
        /// equal, and printing such a value yields only one name.
        /// </summary>
        Voltage_0_to_p10Vdc, Current_p4_to_p20mA = 4, Current_0_to_p20mA = 3, Current_0_to_20mA = 3, 
        Voltage_n10_to_p10Vdc = 2, Voltage_n5_to_p5Vdc = 6
    }
}
