/*
 * Two-state switch where Disable is 0, the default, and Enable is 1.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum EnableDisableEnum
    {
        Disable = 0,
        Enable = 1,
    }
}
