namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Dual current module Operating mode
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum OperatingModeEnum
    {
        /// <summary>
        /// Each ModeN equals N through implicit numbering. Reordering or renaming the members
        /// breaks that correspondence.
        /// </summary>
        Mode0,
        Mode1,
        Mode2,
        Mode3,
        Mode4,
    }
}
