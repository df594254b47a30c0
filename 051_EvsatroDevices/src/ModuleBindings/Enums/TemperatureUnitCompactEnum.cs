namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Temperature measurement settings
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum TemperatureUnitCompactEnum
    {
        /// <summary>
        /// C is 0 and F is 1, the same order as TemperatureUnitEnum, so their values correspond.
        /// </summary>
        C, F
    }
}
