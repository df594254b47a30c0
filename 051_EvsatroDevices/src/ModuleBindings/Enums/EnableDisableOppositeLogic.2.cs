/*
 * Inverted switch: Enable is 0 and Disable is 1, the reverse of EnableDisableEnum.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum EnableDisableOppositeLogic
    {
        Enable = 0,
        Disable = 1,
    }
}
