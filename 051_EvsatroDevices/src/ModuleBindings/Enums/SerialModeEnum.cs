namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Serial module. USB-C110 serial mode selection. Normal or "Extended"
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum SerialModeEnum
    {
        /// <summary>
        /// ExtendedMode is 0 and NormalMode is 1, so a field left unset means extended mode, not
        /// normal mode.
        /// </summary>
        ExtendedMode,
        NormalMode
    }
}
