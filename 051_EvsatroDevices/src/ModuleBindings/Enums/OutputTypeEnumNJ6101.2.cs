using System.CodeDom.Compiler;

// NOTE:
// The naming of the enum will be according to the device,
// that way the user will only need to add the port and the other hardware parameters will be in sync

[module: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores",
    Justification = "Easy and dirty way to ignore multiple fxcop vefifications. Device must have the same name just line in the xml file",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]

namespace Evsatro.Devices.ModuleBindings.Enums
{
    [GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. This enum must have the valule names just like this due to using restrictions",
                   "")]
    public enum OutputTypeEnumNJ6101
    {
        NotConfigured = 0,
        Voltage_0_to_p10Vdc = 1,
        Current_0_to_p20mA = 2,
        Current_p4_to_p20mA = 3,
    }
}
