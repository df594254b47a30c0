namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// EnableDisable but with a opposite logic
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum EnableDisableOppositeLogic
    {
        /// <summary>
        /// Enable is 0 and Disable is 1, the reverse of EnableDisableEnum. Swapping the members
        /// flips every stored setting.
        /// </summary>
        Enable,
        Disable,
    }
}
