/*
 * Open loop value choices numbered 0 to 3: Zero, MinValue, MaxValue or KeepLastValue. The
 * attribute only suppresses a casing warning.
 */
using System.Diagnostics.CodeAnalysis;

[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "The name of the identifier is cased correctly",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum OpenLoopEnum
    {
        Zero = 0,
        MinValue = 1,
        MaxValue = 2,
        KeepLastValue = 3,
    }
}
