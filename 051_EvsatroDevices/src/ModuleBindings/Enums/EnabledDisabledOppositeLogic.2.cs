/*
 * Inverted setting: Enabled is 0 and Disabled is 1, so an unset field reads as Enabled.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum EnabledDisabledOppositeLogic
    {
        Enabled = 0,
        Disabled = 1,
    }
}
