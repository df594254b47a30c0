using System.CodeDom.Compiler;

// NOTE:
// The naming of the enum will be according to the device,
// that way the user will only need to add the port and the other hardware parameters will be in sync

[module: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores",
    Justification = "Easy and dirty way to ignore multiple fxcop vefifications. Device must have the same name just line in the xml file",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Value 5 is skipped, so the numbers match InputTypeEnumReduced, which has
    /// Current_n20_to_p20mA at 5, for the members the two types share.
    /// </summary>
    public enum InputTypeEnumNextoJet
    {
        NotConfigured = 0,
        Voltage_0_to_p10Vdc = 1,
        Voltage_n10_to_p10Vdc = 2,
        Current_0_to_p20mA = 3,
        Current_p4_to_p20mA = 4,
        Voltage_n5_to_p5Vdc = 6,
    }
}
