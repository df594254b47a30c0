namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Module input type.
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum InputTypeThermocopleEnum
    {
        NotConfigured,
        /// <summary>
        /// NotConfigured is 0 and J to N take 1 to 8 in order. Only append new types.
        /// </summary>
        J, K, B, E, T, R, S, N
    }
}
