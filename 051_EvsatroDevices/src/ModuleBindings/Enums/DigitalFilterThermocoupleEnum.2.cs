/*
 * Lists the thermocouple digital filter choices, with Disabled at 0 and the three time settings
 * numbered 1 to 3 in ascending order. The module-level and per-member attributes only silence
 * code-analysis casing warnings and change no value.
 */
using System.Diagnostics.CodeAnalysis;

// The "Disabled" identifier is cased correctly
[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "The name \"Disabled\" is cased correctly",
    Scope = "member", Target = "Evsatro.Devices.ModuleBindings.Enums.DigitalFilterThermocoupleEnum.#Disabled")]

namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum DigitalFilterThermocoupleEnum
    {
        /// <summary>
        /// Zero is also the enum's default, so an unset field reads as Disabled.
        /// </summary>
        Disabled = 0,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ms", Justification = "The name of the identifier is cased correctly.")]
        T200ms = 1,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "s", Justification = "The name of the identifier is cased correctly.")]
        T1s = 2,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "s", Justification = "The name of the identifier is cased correctly.")]
        T10s = 3,
    }
}
