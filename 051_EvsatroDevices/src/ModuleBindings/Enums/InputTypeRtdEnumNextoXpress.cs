namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Module input type.
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum InputTypeRtdEnumNextoXpress
    {
        NotConfigured,
        R400,
        R4000,
        PT100A,
        PT100E,
        /// <summary>
        /// Codes 0 to 4, together with 9 and 10 here, match InputTypeRtdEnumExtended. Codes 5 to 8
        /// have no member.
        /// </summary>
        PT1000A = 9,
        PT1000E = 10
    }
}
