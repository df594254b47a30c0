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
    public enum TrueFalseEnum
    {
        /// <summary>
        /// False is 0 and True is 1, so casting to int gives the same result as Convert.ToInt32 on
        /// the matching bool.
        /// </summary>
        False, True
    }
}
