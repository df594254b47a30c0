namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// USB-C110 brick network number
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum NetsEnum
    {
        /// <summary>
        /// Numbering starts at 1 to match the net number. No member has the value 0, which is the
        /// default.
        /// </summary>
        Net1 = 1,
        Net2 = 2
    }
}
