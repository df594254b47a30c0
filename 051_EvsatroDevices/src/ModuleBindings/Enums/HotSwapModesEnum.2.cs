using System.Diagnostics.CodeAnalysis;

// The "Disabled" identifier is cased correctly
[module: SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    Justification = "The name \"Disabled\" is cased correctly",
    Scope = "member", Target = "Evsatro.Devices.ModuleBindings.Enums.HotSwapModesEnum.#Disabled")]

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /*
    • Modules in the configuration but missing from the rack + no hot swap:
     ─ Allow for startup
     ─ Allow for runtime

    • Modules located in unconfigured positions:
     ─ Hot swap with consistency check (1)
     ─ Hot swap without consistency check
     ─ No hot swapping allowed (2)
    • Configured modules missing from the rack:
     ─ Hot swap with consistency check
     ─ Hot swap without consistency check (1)
     ─ No hot swapping allowed (2)
    • Configured modules faulty:
     ─ Hot swap with consistency check
     ─ Hot swap without consistency check (1)
     ─ No hot swapping allowed (2)
   */
    public enum HotSwapModesEnum
    {
        /// <summary>
        /// Two separate value sets share this type, and the numbers are not ordered by meaning, so
        /// compare members by name, never by range.
        /// </summary>
        DisabledDeclaredModules = 0,
        EnabledDeclaredModulesWithConsistency = 1,
        EnabledWithoutConsistency = 2,
        /// <summary>
        /// Disabled is 3, not 0, so a default-initialized field reads as DisabledDeclaredModules.
        /// </summary>
        Disabled = 3,
        EnabledWithConsistency = 4,
        DisabledWithoutConsistency = 5,
    }
}
