/*
 * Open circuit value choices: disabled at 0, then OpenCircuitValue0 at 1 and OpenCircuitValue1 at
 * 2, so each number sits one above the digit in its name. The attribute only silences casing
 * warnings.
 */
using System.Diagnostics.CodeAnalysis;

[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "The name of the identifier is cased correctly",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum OpenCircuitEnum
    {
        OpenCircuitValueDisabled = 0,
        OpenCircuitValue0 = 1,
        OpenCircuitValue1 = 2,
    }
}
