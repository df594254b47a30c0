namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Serial type enum.  Only RS422 and RS232 available for the AA-COM-U module.
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum SerialTypeEnum
    {
        /// <summary>
        /// Values follow this order: Rs485 is 0, Rs422 is 1 and Rs232 is 2. Rs485 is the default.
        /// </summary>
        Rs485,
        Rs422,
        Rs232,
    }
}
