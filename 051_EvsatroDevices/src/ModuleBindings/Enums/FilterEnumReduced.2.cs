/*
 * Two filter frequency choices, F50Hz at 0 and F60Hz at 1, matching the first two values of
 * FilterEnum but with no Disabled option. The attributes only silence casing warnings.
 */
using System.Diagnostics.CodeAnalysis;

[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "Easy and dirty way to ignore multiple fxcop verifications. The name of the identifier is cased correctly",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum FilterEnumReduced
    {
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F50Hz = 0,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F60Hz = 1,
    }
}
