using System.CodeDom.Compiler;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Output type
    /// </summary>
    /// <remarks>
    /// <para>Although there should be an explanation tag for each enum member, this was skipped due to the fact that the name of the enum values are the very
    /// explanation of what they are.</para>
    /// <para>All the members where ignored for StyleCop and FxCop compliance.</para>
    /// </remarks>
    [GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. This enum must have the valule names just like this due to using restrictions", "")]
    public enum OutputTypeEnum2
    {
        NotConfigured,
        Voltage_0_to_p10Vdc, Voltage_n10_to_p10Vdc, Current_0_to_p20mA, Current_0_to_20mA = Current_0_to_p20mA, Current_p4_to_p20mA,
    }
}
