namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// USB-C110 supported handshake constant values
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    public enum HandshakeEnum
    {
        /// <summary>
        /// Values are explicit and start at 2, with no member for 0 or 1. Inserting a member does
        /// not shift the others.
        /// </summary>
        Rts = 2,
        RtsOff = 3,
        RtsOn = 4,
        RtsCts = 5,
        ManualRts = 6
    }
}
