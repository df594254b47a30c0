namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Enabled disabled state
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum EnabledDisabledEnum
    {
        /// <summary>
        /// Disabled is 0 and Enabled is 1, so a field left unset reads as Disabled.
        /// </summary>
        Disabled,
        Enabled
    }
}
