namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// On off enum
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum EnableDisableEnum
    {
        /// <summary>
        /// Disable is 0 and Enable is 1. The opposite-logic variant reverses this, so keep the
        /// order.
        /// </summary>
        Disable,
        Enable
    }
}
