namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// M-Load Control Module Wire Configuration enum
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum WireConfigurationACModulesEnum
    {
        /// <summary>
        /// Star
        /// </summary>
        Star = 0,

        /// <summary>
        /// Delta
        /// </summary>
        Delta,

        /// <summary>
        /// Single phase
        /// </summary>
        SinglePhase = 2
    }
}
