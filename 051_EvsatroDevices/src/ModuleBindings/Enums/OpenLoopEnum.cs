namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Module open loop enum.
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum OpenLoopEnum
    {
        /// <summary>
        /// Zero is 0 and Disabled is 3, so the default value selects Zero rather than Disabled.
        /// </summary>
        Zero,
        MinValue,
        MaxValue,
        Disabled,
    }
}
