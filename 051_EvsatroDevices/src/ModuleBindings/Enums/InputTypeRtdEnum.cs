namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Input type for RTD input
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum InputTypeRtdEnum
    {
        /// <summary>
        /// R4000 is 5 here but 2 in InputTypeRtdEnumExtended. Convert between the RTD enums by
        /// name, not by number.
        /// </summary>
        NotConfigured,
        R400,
        PT100A,
        PT100E,
        NI100,
        R4000,
        PT1000A,
        PT1000E,
    }
}
