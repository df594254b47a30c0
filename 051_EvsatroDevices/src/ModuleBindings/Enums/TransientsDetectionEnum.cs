namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Define valid transients detection settings
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum TransientsDetectionEnum
    {
        /// <summary>
        /// Disabled is 0, Comparison is 1 and DigitalInput is 2, so a field left unset means
        /// Disabled.
        /// </summary>
        Disabled, Comparison, DigitalInput
    }
}
