using System.CodeDom.Compiler;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Module channel type
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    [GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. This enum must have the valule names just like this due to using restrictions", "")]
    public enum ChannelTypeEnumReduced
    {
        ChannelNotActivated,
        Voltage_n100_to_p100mV, Voltage_0_to_p1V, Voltage_0_to_p5V, Voltage_0_to_10V, Voltage_n1_to_p1V, Voltage_n5_to_p5V, Voltage_n10_to_p10V,
        Current_n1_to_p1mA, Current_0_to_p20mA, Current_p4_to_p20mA, Current_n20_to_p20mA
    }

}
