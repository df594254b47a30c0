/*
 * Two-state setting with Disabled at 0, the default, and Enabled at 1.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum EnabledDisabledEnum
    {
        Disabled = 0,
        Enabled = 1,
    }
}
