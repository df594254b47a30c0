/*
 * Lists six hot swap modes, numbered 0 to 5 by declaration order, so reordering members changes
 * their stored values.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Hot swap modes.
    /// </summary>
    public enum HotSwapModesEnum
    {
        DisabledDeclaredModules,
        EnabledDeclaredModulesWithConsistency,
        EnabledWithoutConsistency,
        Disabled,
        EnabledWithConsistency,
        DisabledWithoutConsistency
    }
}
