using System.Diagnostics.CodeAnalysis;

// NOTE:
// This enum bindings is linked to the values on the hardware, please do not change
[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "The name of the identifier is cased correctly",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]
namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// These values match WireConfigurationEnum for the two members the types share, so casting
    /// between them keeps the meaning.
    /// </summary>
    public enum WireConfigurationEnumReduced
    {
        TwoWires = 0,
        ThreeWires = 1,
    }
}
