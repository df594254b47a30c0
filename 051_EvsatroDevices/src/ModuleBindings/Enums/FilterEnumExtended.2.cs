/*
 * Filter choices numbered from Disabled at 0 up through 10, 16.6, 50 and 60 Hz in ascending order.
 * The same member name maps to a different number than in FilterEnum; for example, F50Hz is 3 here
 * but 0 there. The attributes only silence naming warnings and change no value.
 */
using System.Diagnostics.CodeAnalysis;

// The "Disabled" identifier is cased correctly
[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "The name \"Disabled\" is cased correctly",
    Scope = "member", Target = "Evsatro.Devices.ModuleBindings.Enums.FilterEnumExtended.#Disabled")]

namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum FilterEnumExtended
    {
        Disabled = 0,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F10Hz = 1,
        /// <summary>
        /// The underscore in F16_6Hz stands in for the decimal point of 16.6 Hz, because an
        /// identifier cannot contain a dot; CA1707 is suppressed for that reason.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores",
            Justification = "This is the way the users want to see the word")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F16_6Hz = 2,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F50Hz = 3,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Hz", Justification = "The name of the identifier is cased correctly.")]
        F60Hz = 4,
    }
}
