namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Enabled disabled state but with opposite index referenc.
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum EnabledDisabledOppositeLogic
    {
        /// <summary>
        /// Enabled is 0 and Disabled is 1, so here a field left unset reads as Enabled, unlike
        /// EnabledDisabledEnum.
        /// </summary>
        Enabled,
        Disabled,
    }
}
