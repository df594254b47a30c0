/*
 * Selects one of two nets numbered from 1, so the enum default 0 matches neither member. The
 * attribute only silences the underscore warning.
 */
using System.Diagnostics.CodeAnalysis;

[module: SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores",
    Justification = "The user wants it to be called NETs",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]

namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum NetsEnum
    {
        Net1 = 1,
        Net2 = 2
    }
}
