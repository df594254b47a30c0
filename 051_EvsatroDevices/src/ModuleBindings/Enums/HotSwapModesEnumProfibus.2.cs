/*
 * Hot swap options with Disabled at 0, then with or without startup consistency.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum HotSwapModesEnumProfibus
    {
        Disabled = 0,
        EnabledWithStartupConsistency = 1,
        EnabledWithoutStartupConsistency = 2,
    }
}
