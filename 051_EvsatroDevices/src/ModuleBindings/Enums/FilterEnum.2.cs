/*
 * Filter frequency choices with F50Hz at 0, F60Hz at 1 and Disabled at 2, so an unset field reads
 * as 50 Hz rather than disabled. The attributes only silence casing warnings.
 */
using System.Diagnostics.CodeAnalysis;

[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "Easy and dirty way to ignore multiple fxcop verifications. The name of the identifier is cased correctly",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum FilterEnum
    {
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F50Hz = 0,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F60Hz = 1,
        /// <summary>
        /// Disabled is 2 here but 0 in FilterEnumExtended, so numbers cannot be carried between the
        /// two enums.
        /// </summary>
        Disabled = 2,
    }
}
