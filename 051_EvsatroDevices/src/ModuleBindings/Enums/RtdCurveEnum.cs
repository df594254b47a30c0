namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Module Rtd curve enum
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum RtdCurveEnum
    {
        /// <summary>
        /// AmericanStandard is 0 and EuropeanStandard is 1, so a field left unset selects the
        /// American curve.
        /// </summary>
        AmericanStandard, EuropeanStandard
    }
}
