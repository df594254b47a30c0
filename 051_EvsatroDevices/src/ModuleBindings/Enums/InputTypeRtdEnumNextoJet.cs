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
    public enum InputTypeRtdEnumNextoJet
    {
        NotConfigured,
        R400,
        R4000,
        PT100A,
        PT100E,
        PT200A,
        PT200E,
        PT500A,
        PT500E,
        PT1000A,
        PT1000E,
        NI100,
        NI120,
        NI200,
        NI500,
        NI1000,
        /// <summary>
        /// Pinned to 17, the same code R10000 has in InputTypeRtdEnumExtended. In that enum 16
        /// belongs to CU10, and here 16 has no member.
        /// </summary>
        R10000 = 17,
    }
}
