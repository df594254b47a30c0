/*
 * Update time choices where T100ms is 0 and T25ms is 1, so an unset field reads as the slower 100
 * ms setting. The attribute only suppresses casing warnings.
 */
using System.Diagnostics.CodeAnalysis;

[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "Easy and dirty way to ignore multiple fxcop verifications. The name of the identifier is cased correctly",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum UpdateTimeEnum
    {
        T100ms = 0,
        T25ms = 1,
    }
}
