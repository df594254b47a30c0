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
    public enum OpenCircuitEnum2
    {
        /// <summary>
        /// The names match OpenCircuitEnum, but OpenCircuitValue0 is 3 here instead of 1. Convert
        /// between the two by name.
        /// </summary>
        OpenCircuitValueDisabled = 0,
        OpenCircuitValue0 = 3,
        OpenCircuitValue1 = 2,
    }
}
