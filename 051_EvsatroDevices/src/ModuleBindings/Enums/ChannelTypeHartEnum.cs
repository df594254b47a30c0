using System.CodeDom.Compiler;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Channeltype for the hardware type NI-AAIT-08-HART
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    [GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. This enum must have the valule names just like this due to using restrictions", "")]
    public enum ChannelTypeHartEnum
    {
        Current_p4_to_p20mA = 0, Current_0_to_p20mA = 1, Current_p4_to_p20mA_withHart = 4,
        ChannelNotConfigurated = 128
    }
}
