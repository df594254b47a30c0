namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// GD0400/GD1000 AB tester Update time enum
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum UpdateTimeEnum
    {
        /// <summary>
        /// T100ms: 100ms update time
        /// </summary>
        T100ms,

        /// <summary>
        /// T25ms: 25ms update time
        /// </summary>
        T25ms
    }
}
