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
    public enum InputTypeRtdEnumExtended
    {
        /// <summary>
        /// Values run from 0 to 17 in this order. They match InputTypeRtdEnumNextoJet, which leaves
        /// out CU10 but still keeps R10000 at 17.
        /// </summary>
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
        CU10,
        R10000,
    }
}
