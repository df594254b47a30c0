/*
 * AC wiring layouts numbered 0 to 3, with Star as the default.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum WireConfigurationACModulesEnum
    {
        Star = 0,
        Delta = 1,
        ControlWithSynchronism = 2,
        SingleFase = 3,
    }
}
