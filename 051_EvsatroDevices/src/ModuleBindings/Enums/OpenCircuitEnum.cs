namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Represents the available open circuit settings
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum OpenCircuitEnum
    {
        /// <summary>
        /// Values are explicit. OpenCircuitEnum2 uses 3 for OpenCircuitValue0, so do not cast
        /// between the two enums by number.
        /// </summary>
        OpenCircuitValueDisabled = 0,
        OpenCircuitValue0 = 1,
        OpenCircuitValue1 = 2,
    }
}
