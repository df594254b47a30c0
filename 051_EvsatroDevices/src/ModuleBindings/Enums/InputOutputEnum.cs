namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Represents module channel input or output
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum InputOutputEnum
    {
        /// <summary>
        /// Output is 0 and Input is 1, so a field left unset means Output, not Input.
        /// </summary>
        Output,
        Input,
    }
}
