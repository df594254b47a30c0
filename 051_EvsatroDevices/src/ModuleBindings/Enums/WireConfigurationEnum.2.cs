using System.Diagnostics.CodeAnalysis;

// NOTE:
// This enum bindings is linked to the values on the hardware, please do not change
[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "The name of the identifier is cased correctly",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]
namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Each value is the wire count minus two, for example FourWires is 2.
    /// </summary>
    public enum WireConfigurationEnum
    {
        TwoWires = 0,
        ThreeWires = 1,
        FourWires = 2,
    }
}
