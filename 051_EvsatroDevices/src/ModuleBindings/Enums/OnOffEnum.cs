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
    public enum OnOffEnum
    {
        /// <summary>
        /// Off is 0 and On is 1, so a field left unset means Off.
        /// </summary>
        Off,
        On
    }
}
